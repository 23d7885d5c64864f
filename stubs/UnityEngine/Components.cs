// Stand-in for Unity's built-in components and assets (renderers, text, audio, 2D colliders and
// raycasts, Animator, ParticleSystem, Camera): only the members the game's scripts call. Nothing
// is drawn or heard; each keeps the state a player would see.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Renderer
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		internal double playingUntil = -1;
		public bool isPlaying { get { return Time.now < playingUntil; } }
		public void Play() { PlayOneShot(clip); }
		/// <summary>
		/// Clip length is ignored: the source counts as playing for one second of Time.now, where
		/// Unity plays for the clip's length.
		/// </summary>
		public void PlayOneShot(AudioClip c)
		{
			playingUntil = Time.now + 1.0;
		}
		public void Stop() { playingUntil = -1; }
	}

	public class Collider2D : Behaviour
	{
		/// <summary>Box size around the object's world position (1 x 1 unless the prefab says).</summary>
		public Vector2 size = new Vector2(1, 1);

		internal bool Holds(Vector2 p)
		{
			Vector3 c = transform.position;
			// The box ignores the object's scale and rotation, both of which Unity applies to a 2D
			// collider.
			return p.x >= c.x - size.x / 2 && p.x <= c.x + size.x / 2 && p.y >= c.y - size.y / 2 && p.y <= c.y + size.y / 2;
		}

		internal bool Overlaps(Collider2D o)
		{
			Vector3 a = transform.position, b = o.transform.position;
			return System.Math.Abs(a.x - b.x) * 2 <= size.x + o.size.x && System.Math.Abs(a.y - b.y) * 2 <= size.y + o.size.y;
		}
	}

	public class BoxCollider2D : Collider2D { }

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		internal static IEnumerable<Collider2D> Colliders()
		{
			foreach (GameObject go in Scene.All())
			{
				if (!go.activeInHierarchy || Scene.marked.Contains(go)) continue;
				foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) yield return c;
			}
		}

		/// <summary>With a zero direction: the smallest collider whose box holds the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			foreach (Collider2D c in Colliders())
				if (c.Holds(origin) && (hit.collider == null || c.size.x * c.size.y < hit.collider.size.x * hit.collider.size.y))
					hit.collider = c;
			return hit;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		/// <summary>
		/// Only "Base." plus the state name matches here; Unity also accepts the bare state name.
		/// </summary>
		public bool IsName(string name) { return name == "Base." + state; }
	}

	public class Animator : Behaviour
	{
		internal string state = "";
		internal float time;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void Play(string stateName)
		{
			state = stateName;
			time = 0;
		}
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
		/// <summary>
		/// Empty body: no weight is kept, unlike Unity, which blends the layer by it.
		/// </summary>
		public void SetLayerWeight(int layer, float weight) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { state = state, normalizedTime = time };
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		/// <summary>Particles emitted by Emit, for a host to read.</summary>
		public int emitted;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { emitted += count; }
	}

	public class Camera : Behaviour
	{
		static readonly Camera mainCamera = new Camera();
		public static Camera main { get { return mainCamera; } }
		/// <summary>Screen units are world units here.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
	}
}
