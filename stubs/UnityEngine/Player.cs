// The host's side of the engine stand-in (not Unity API): runs frames of game time, presses the
// mouse, and shows the scene as text. Prefab is the reader of the plain-text prefab format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		public const float FrameTime = 0.02f;
		/// <summary>What Application.OpenURL was last given.</summary>
		public static string LastUrl;
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Runs one frame of 0.02 s game time.</summary>
		public static void Frame()
		{
			// Here deltaTime is always 0.02 and each frame runs exactly one FixedUpdate pass. In
			// Unity the frame time varies, and FixedUpdate may run zero or several times a frame.
			Time.deltaTime = FrameTime;
			Time.now += FrameTime;
			foreach (GameObject go in Scene.All())
				if (go.GetComponent<Animator>() is Animator a) a.time += FrameTime;
			foreach (MonoBehaviour mb in Scene.Behaviours())
				if (!mb.started) { mb.started = true; Scene.Send(mb, "Start"); }
			foreach (MonoBehaviour mb in Scene.Behaviours())
				if (mb.started) Scene.Send(mb, "FixedUpdate");
			Contacts();
			foreach (MonoBehaviour mb in Scene.Behaviours())
				if (mb.started) Scene.Send(mb, "Update");
			Scene.RunCoroutines();
			Scene.Sweep();
			Input.down = Input.up = false;
		}

		static void Contacts()
		{
			List<Collider2D> all = new List<Collider2D>(Physics2D.Colliders());
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					// Any two overlapping colliders on different objects fire OnTriggerEnter2D
					// here. Unity needs a trigger collider and a Rigidbody2D, and it also sends
					// Stay and Exit messages, which this never sends.
					if (all[i].gameObject == all[j].gameObject || !all[i].Overlaps(all[j])) continue;
					now.Add((all[i], all[j]));
					if (touching.Contains((all[i], all[j]))) continue;
					Trigger(all[i], all[j]);
					Trigger(all[j], all[i]);
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Trigger(Collider2D self, Collider2D other)
		{
			// Disabled behaviours get no trigger message here, whereas Unity also sends trigger
			// messages to disabled MonoBehaviours.
			foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
				if (mb.enabled && mb.started && !Scene.marked.Contains(self.gameObject)) Scene.Send(mb, "OnTriggerEnter2D", other);
		}

		/// <summary>Runs frames for that much game time.</summary>
		public static void Wait(float seconds)
		{
			for (int i = 0; i < (int)Math.Round(seconds / FrameTime); i++) Frame();
		}

		static Vector3 Centre(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) throw new ArgumentException("no object " + path);
			return go.transform.position;
		}

		/// <summary>Presses the mouse on the object's collider centre, runs a frame, releases, runs a frame.</summary>
		public static void Tap(string path)
		{
			Input.mousePosition = Centre(path);
			Input.down = Input.held = true;
			Frame();
			Input.held = false;
			Input.up = true;
			Frame();
		}

		/// <summary>Presses there, moves up by dy over several held frames, releases.</summary>
		public static void Drag(string path, float dy)
		{
			Vector3 p = Centre(path);
			Input.mousePosition = p;
			Input.down = Input.held = true;
			Frame();
			for (int i = 1; i <= 5; i++)
			{
				Input.mousePosition = new Vector3(p.x, p.y + dy * i / 5, p.z);
				Frame();
			}
			Input.held = false;
			Input.up = true;
			Frame();
		}

		/// <summary>Empties the scene and sets time to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Scene.roots.ToArray()) Scene.Remove(go);
			Scene.marked.Clear();
			Scene.coroutines.Clear();
			touching.Clear();
			Time.now = 0;
			Input.down = Input.held = Input.up = false;
			LastUrl = null;
			Application.loadedLevelName = "";
		}

		/// <summary>The scene as text, one object a line, indented by depth.</summary>
		public static string Dump()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject root in Scene.roots.ToArray()) Dump(root, 0, sb);
			return sb.ToString();
		}

		static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

		static void Dump(GameObject go, int depth, StringBuilder sb)
		{
			Transform t = go.transform;
			sb.Append(' ', depth * 2).Append(go.name)
				.Append(" pos=").Append(F(t.position.x)).Append(',').Append(F(t.position.y))
				.Append(" scale=").Append(F(t.localScale.x)).Append(',').Append(F(t.localScale.y));
			Renderer r = go.renderer;
			if (r != null && !r.enabled) sb.Append(" hidden");
			if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sr)
			{
				if (sr.sprite != null) sb.Append(" sprite=").Append(sr.sprite.name);
				if (sr.color.a < 1 || sr.color.r < 1) sb.Append(" colour=").Append(F(sr.color.r)).Append(" alpha=").Append(F(sr.color.a));
			}
			if (go.GetComponent<TextMesh>() is TextMesh tm)
			{
				sb.Append(" text=\"").Append(tm.text.Replace("\n", "\\n")).Append('"');
				if (tm.color.a < 1 || tm.color.r < 1) sb.Append(" colour=").Append(F(tm.color.r)).Append(" alpha=").Append(F(tm.color.a));
			}
			sb.Append('\n');
			foreach (Transform child in t.children.ToArray()) Dump(child.gameObject, depth + 1, sb);
		}
	}

	/// <summary>Reads a prefab: one object a line, two spaces of indent a level: name, optional local
	/// position "x y", optional tag=Tag, size=w,h and color=r,g,b,a (of the SpriteRenderers named after it),
	/// then component type names. # starts a comment.</summary>
	internal static class Prefab
	{
		internal static GameObject Parse(string text)
		{
			GameObject root = null;
			List<GameObject> levels = new List<GameObject>();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Split('#')[0].TrimEnd();
				if (line.Trim().Length == 0) continue;
				int depth = (line.Length - line.TrimStart(' ').Length) / 2;
				string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				GameObject go = new GameObject(words[0], true);
				if (depth > 0) go.transform.parent = levels[depth - 1].transform;
				else root = go;
				if (levels.Count > depth) levels.RemoveRange(depth, levels.Count - depth);
				levels.Add(go);
				int i = 1;
				if (words.Length > 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
					&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
				{
					go.transform.localPosition = new Vector3(x, y, 0);
					i = 3;
				}
				Vector2? size = null;
				Color? color = null;
				for (; i < words.Length; i++)
				{
					if (words[i].StartsWith("tag=")) go.tag = words[i].Substring(4);
					else if (words[i].StartsWith("size="))
					{
						float[] wh = Floats(words[i].Substring(5));
						size = new Vector2(wh[0], wh[1]);
					}
					else if (words[i].StartsWith("color="))
					{
						float[] rgba = Floats(words[i].Substring(6));
						color = new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
					}
					else
					{
						Component c = go.AddComponent(TypeNamed(words[i]));
						if (c is Collider2D col && size.HasValue) col.size = size.Value;
						if (c is SpriteRenderer sprite && color.HasValue) sprite.color = color.Value;
					}
				}
			}
			return root;
		}

		static float[] Floats(string list)
		{
			string[] parts = list.Split(',');
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++) values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
			return values;
		}

		static Type TypeNamed(string name)
		{
			Type type = typeof(Object).Assembly.GetType("UnityEngine." + name);
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				type = type ?? a.GetType(name);
			return type ?? throw new ArgumentException("no component type " + name);
		}
	}
}
