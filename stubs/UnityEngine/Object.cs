// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement so the game's scripts run here.
// This file: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour) and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		internal bool destroyed;
		public HideFlags hideFlags;

		public virtual string name { get; set; } = "";

		// As in the engine: a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object exists) => exists != null;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object ShallowCopy() => (Object)MemberwiseClone();

		/// <summary>
		/// This stub destroys at once: the object leaves its lists, OnDestroy runs, and it compares
		/// equal to null straight after the call, whereas Unity delays the destruction until after
		/// the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) => EngineHost.Destroy(obj, true);

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, true, false, default, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, false, default, default);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, false, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, true, position, rotation);

		// Live components on active objects, as the engine's search does.
		public static Object FindObjectOfType(Type type) => EngineHost.Find(type).FirstOrDefault();
		/// <summary>
		/// The search covers only components on active game objects, so asking for GameObject or a
		/// ScriptableObject type gives an empty result here, while Unity also returns loaded
		/// GameObjects and ScriptableObjects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) => EngineHost.Find(type).ToArray<Object>();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.Find(typeof(T)).Cast<T>().ToArray();
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		/// <summary>
		/// This stub only constructs the instance and sends no messages, while Unity's
		/// CreateInstance calls Awake and OnEnable on the new object.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			EngineHost.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Activating sends only Awake (through Wake), and deactivating sends nothing; Unity also
		/// sends OnEnable and OnDisable here.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) EngineHost.Wake(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			bool ui = typeof(UI.Graphic).IsAssignableFrom(componentType) || typeof(UI.Selectable).IsAssignableFrom(componentType);
			if ((ui || componentType == typeof(RectTransform)) && !(transform is RectTransform)) ReplaceTransform(new RectTransform());
			if (typeof(Transform).IsAssignableFrom(componentType)) return transform as RectTransform;
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			comps.Add(c);
			EngineHost.Wake(this);
			return c;
		}

		// The engine turns a Transform into a RectTransform when a UI part is added.
		internal void ReplaceTransform(Transform n)
		{
			var o = transform;
			n.go = this;
			n.localPosition = o.localPosition; n.localRotation = o.localRotation; n.localScale = o.localScale;
			n.parentT = o.parentT;
			if (o.parentT != null) o.parentT.kids[o.parentT.kids.IndexOf(o)] = n;
			n.kids = o.kids;
			foreach (var k in n.kids) k.parentT = n;
			comps[0] = n;
			transform = n;
			o.destroyed = true;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => Collect(includeInactive).OfType<T>().FirstOrDefault();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => Collect(includeInactive).FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect(includeInactive).OfType<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Collect(includeInactive).Where(type.IsInstanceOfType).ToArray();

		internal IEnumerable<Component> Collect(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in comps.ToArray()) yield return c;
			foreach (var k in transform.kids.ToArray())
				foreach (var c in k.go.Collect(includeInactive)) yield return c;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => EngineHost.Send(this, methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => EngineHost.Send(this, methodName, null, options);
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);

		// Per-frame work of engine parts (animations, sound, bodies); called while the object is active.
		internal virtual void Tick(float dt) { }
		// Called on a clone after its fields were copied, to give it its own collections.
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field in the stub, so setting it sends nothing, whereas Unity's enabled
		/// property sends OnEnable or OnDisable.
		/// </summary>
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine);
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) => EngineHost.StopRoutines(this, routine);
		public void StopAllCoroutines() => EngineHost.StopRoutines(this, null);
	}

	// Instantiate: copies a GameObject with its children and components. Component fields are copied
	// shallowly; references to objects inside the copied hierarchy point at their copies.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
		{
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.ShallowCopy();
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var root = Copy(src, map);
			foreach (var kv in map.ToArray())
				if (kv.Key is Component c && !(c is Transform))
				{
					// Every instance field is copied, private ones included, unless it is marked
					// NonSerialized. The copy is shallow: arrays of Objects are remapped, but
					// lists and other objects are shared. Unity copies only serialized fields,
					// deep-copies serializable classes and lists, and remaps references inside
					// lists too.
					for (var ty = c.GetType(); ty != typeof(Component); ty = ty.BaseType)
						foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(kv.Value, Map(f.GetValue(c), map));
					((Component)kv.Value).AfterClone();
				}
			root.name = src.name + "(Clone)";
			var t = root.transform;
			if (hasPose) { t.Reparent(parent, false); t.position = pos; t.rotation = rot; }
			else
			{
				if (worldStays) { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
				t.Reparent(parent, worldStays);
			}
			EngineHost.Wake(root);
			return map[original];
		}

		static GameObject Copy(GameObject s, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name) { hideFlags = s.hideFlags, active = s.active };
			var st = s.transform;
			if (st is RectTransform) g.ReplaceTransform(new RectTransform());
			var t = g.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[s] = g; map[st] = t;
			foreach (var c in s.comps)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = g; n.hideFlags = c.hideFlags;
					g.comps.Add(n);
					map[c] = n;
				}
			foreach (var k in st.kids)
			{
				var kt = Copy(k.go, map).transform;
				kt.parentT = t;
				t.kids.Add(kt);
			}
			return g;
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
			if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Map(n.GetValue(i), map), i);
				return n;
			}
			return v;
		}
	}
}
