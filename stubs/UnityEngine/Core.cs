// Stand-in for Unity's object model (Object, GameObject, Component, MonoBehaviour, Transform) and
// the one open scene that Player runs. Only what the game's scripts call, with Unity's names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool removed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.removed, bNull = b is null || b.removed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here; any other Object fails the cast, while Unity
			// also instantiates components and assets.
			GameObject source = (GameObject)original;
			GameObject copy = Scene.Clone(source, null);
			copy.name = source.name + "(Clone)";
			Scene.AwakeAll(copy);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj is null || obj.removed) return;
			Scene.marked.Add(obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, asset;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			if (!asset) Scene.roots.Add(this);
		}

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			active = value;
			// Only Awake is sent, and only to behaviours not yet awoken; Unity also sends OnEnable
			// each time the object becomes active.
			if (!asset && !wasActive && activeInHierarchy) Scene.AwakeAll(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.Attach(this);
			components.Add(c);
			if (!asset && activeInHierarchy) Scene.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.removed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.removed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		/// <summary>Finds an active object by name, or by "Parent/Child" path at any depth.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in Scene.All())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.gameObject.name == parts[i];
				}
				if (match) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Scene.All()) if (go.activeInHierarchy && go.tag == tag) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; private set; }
		internal virtual void Attach(GameObject go) { gameObject = go; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal readonly IEnumerator routine;
		internal readonly MonoBehaviour owner;
		internal object waitFor;
		internal double waitUntil;
		internal bool done;
		internal Coroutine(IEnumerator routine, MonoBehaviour owner) { this.routine = routine; this.owner = owner; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(routine, this);
			Scene.coroutines.Add(co);
			Scene.Step(co);
			return co;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Vector3 local;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;
		Quaternion rot = Quaternion.identity;
		Vector3 euler;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Scene.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else if (!gameObject.asset) Scene.roots.Add(gameObject);
				position = world;
			}
		}

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 position
		{
			// The world position is the parent's position plus the local offset, ignoring the
			// parents' rotation and scale, which Unity applies.
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			// The rotation is never combined with a parent's, so it equals the local rotation,
			// while in Unity a child's rotation includes its parents'.
			get { return rot; }
			set { rot = value; euler = value.eulerAngles; }
		}

		public Vector3 eulerAngles
		{
			get { return euler; }
			set
			{
				euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
				rot = Quaternion.Euler(value);
			}
		}

		static float Wrap(float d)
		{
			d %= 360f;
			return d < 0 ? d + 360f : d;
		}

		/// <summary>Moves along the object's own axes, or the world's.</summary>
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Vector3 move = new Vector3(x, y, z);
			position = position + (relativeTo == Space.World ? move : rot * move);
		}

		/// <summary>The direct child of that name, or null.</summary>
		public Transform Find(string name) { return children.Find(child => child.gameObject.name == name); }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	/// <summary>The open scene: its objects, coroutines and the frame's pending destroys.</summary>
	internal static class Scene
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> marked = new List<Object>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<GameObject> All()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) Collect(root, list);
			return list;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list);
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in All())
			{
				if (!go.activeInHierarchy || marked.Contains(go)) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.enabled && !mb.removed && !marked.Contains(mb)) list.Add(mb);
			}
			return list;
		}

		/// <summary>Calls a message method by name, private and inherited ones included.</summary>
		internal static bool Send(object target, string message, params object[] args)
		{
			Type type = target.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Any | BindingFlags.DeclaredOnly))
						if (m.Name == message && m.GetParameters().Length == args.Length) { method = m; break; }
				messages[(type, message)] = method;
			}
			if (method == null) return false;
			method.Invoke(target, args);
			return true;
		}

		internal static void Awake(Component c)
		{
			if (c is Behaviour)
			{
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
			if (c is MonoBehaviour mb && !mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
		}

		internal static void AwakeAll(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform.children.ToArray()) AwakeAll(child.gameObject);
		}

		/// <summary>Copies a hierarchy with its components and their fields into the scene.</summary>
		internal static GameObject Clone(GameObject source, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, parent, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.removed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.Attach(copy);
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.DeclaringType == typeof(MonoBehaviour)) continue;
					if (!engine && t.Assembly != typeof(Object).Assembly && !f.IsPublic) continue;
					object value = f.GetValue(from);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
					else if (value is IList list && f.FieldType.IsGenericType) value = Activator.CreateInstance(f.FieldType, list);
					f.SetValue(to, value);
				}
			}
		}

		/// <summary>Runs a coroutine on until it waits again.</summary>
		internal static void Step(Coroutine co)
		{
			if (co.done) return;
			// A yielded WWW blocks here until its request finishes, unlike Unity, which resumes
			// the coroutine in a later frame without blocking.
			if (co.waitFor is WWW www) www.Wait();
			if (!co.routine.MoveNext())
			{
				co.done = true;
				return;
			}
			object current = co.routine.Current;
			co.waitFor = current;
			if (current is WaitForSeconds wait) co.waitUntil = Time.now + wait.seconds - 1e-6;
		}

		internal static bool Ready(Coroutine co)
		{
			if (co.waitFor is WaitForSeconds) return Time.now >= co.waitUntil;
			// Any other yielded value, a nested Coroutine included, resumes at the next run; Unity
			// waits for a yielded Coroutine to finish.
			return true;
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				// Coroutines stop here only when the owner is gone or its object is marked for
				// destroy; Unity also stops them when the object is deactivated.
				if (co.owner == null || marked.Contains(co.owner.gameObject)) co.done = true;
				if (!co.done && Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Removes what Destroy marked this frame, with the children of marked objects.</summary>
		internal static void Sweep()
		{
			foreach (Object o in marked.ToArray())
			{
				if (o is GameObject go) Remove(go);
				else if (o is Component c) { c.removed = true; c.gameObject.components.Remove(c); }
			}
			marked.Clear();
		}

		internal static void Remove(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
			go.removed = true;
			foreach (Component c in go.components) c.removed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			else roots.Remove(go);
		}
	}
}
