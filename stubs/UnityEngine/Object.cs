// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string pName = "";
		internal bool destroyed;
		internal bool destroyPending;

		public virtual string name { get { return pName; } set { pName = value ?? ""; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		// ===== Instantiate: a whole hierarchy is copied, inner references point at the copy, then the copy wakes
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null, null);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Clone(original, position, rotation);
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			// Any other Object, such as an asset from Resources, fails this cast with an
			// InvalidCastException, whereas Unity can instantiate such assets too.
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyHierarchy(source, map);
			Func<object, object> remap = o => o != null && map.TryGetValue(o, out object found) ? found : o;
			foreach (var pair in map.ToList()) {
				if (pair.Value is MonoBehaviour mb) {
					CopyFields((MonoBehaviour)pair.Key, mb, remap);
				} else if (pair.Value is Component comp && !(comp is Transform)) {
					comp.OnCloned(remap);
				}
			}
			copy.name = source.name + "(Clone)";
			if (position.HasValue) {
				copy.transform.position = position.Value;
			}
			if (rotation.HasValue) {
				copy.transform.rotation = rotation.Value;
			}
			EngineLoop.Wake(copy);
			return (Object)remap(original);
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, false);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.pActiveSelf = source.pActiveSelf;
			Transform st = source.transform;
			Transform ct = copy.transform;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			map[st] = ct;
			foreach (Component comp in source.components) {
				if (comp is Transform) {
					continue;
				}
				Component cc;
				if (comp is MonoBehaviour) {
					cc = (Component)Activator.CreateInstance(comp.GetType(), true);
				} else {
					cc = comp.ShallowCopy();
				}
				copy.Attach(cc);
				if (comp is Behaviour b) {
					((Behaviour)cc).pEnabled = b.pEnabled;
				}
				map[comp] = cc;
			}
			foreach (Transform child in st.children.ToList()) {
				GameObject cc = CopyHierarchy(child.gameObject, map);
				cc.transform.SetParent(ct, false);
			}
			return copy;
		}

		// The engine's serializer: public fields and [SerializeField] ones are copied; references into the
		// original hierarchy point at the copy.
		internal static void CopyFields(MonoBehaviour from, MonoBehaviour to, Func<object, object> remap)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Public fields marked NonSerialized are copied here as well, while Unity's
					// serializer skips them.
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) {
						continue;
					}
					if (f.IsInitOnly) {
						continue;
					}
					object v = f.GetValue(from);
					if (v is Array arr && !(v is string)) {
						var na = (Array)arr.Clone();
						for (int i = 0; i < na.Length; i++) {
							na.SetValue(remap(na.GetValue(i)), i);
						}
						v = na;
					} else if (v is IList list && v.GetType().IsGenericType) {
						var nl = (IList)Activator.CreateInstance(v.GetType());
						foreach (object o in list) {
							nl.Add(remap(o));
						}
						v = nl;
					} else {
						// Any other reference, such as a plain serializable class or a dictionary,
						// ends up shared with the original; Unity gives the copy its own copy of a
						// serializable class and does not copy unserializable fields at all.
						v = remap(v);
					}
					f.SetValue(to, v);
				}
			}
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null) {
				return;
			}
			if (0f < t) {
				float at = Time.time + t;
				EngineLoop.timed.Add(new KeyValuePair<float, Object>(at, obj));
				return;
			}
			if (!obj.destroyPending) {
				obj.destroyPending = true;
				EngineLoop.toDestroy.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null) {
				// For a child object this marks its root, whereas Unity applies DontDestroyOnLoad
				// only to root objects and logs a warning for others.
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineLoop.Live()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					found.Add(go);
				}
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) {
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool pActiveSelf = true;
		internal bool template;
		internal bool keepOnLoad;
		readonly Transform pTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) {
				AddComponent(t);
			}
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			pTransform = new Transform();
			Attach(pTransform);
			EngineLoop.objects.Add(this);
		}

		public Transform transform { get { return pTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return pActiveSelf; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = pTransform; t != null; t = t.parent) {
					if (!t.gameObject.pActiveSelf) {
						return false;
					}
				}
				return true;
			}
		}
		internal bool IsTemplate { get { return pTransform.root.gameObject.template; } }

		public void SetActive(bool value)
		{
			if (pActiveSelf == value) {
				return;
			}
			bool was = activeInHierarchy;
			if (!value && was) {
				EngineLoop.Disable(this);
			}
			pActiveSelf = value;
			if (value && activeInHierarchy) {
				EngineLoop.Wake(this);
			}
		}

		internal void Attach(Component c)
		{
			c.pGameObject = this;
			components.Add(c);
			c.OnAttached();
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb) {
				Serialized(mb);
				EngineLoop.Prepare(mb);
				if (activeInHierarchy) {
					EngineLoop.Wake(this);
				}
			}
			return c;
		}
		// As the engine's serializer leaves a scene component: no null strings, arrays or lists.
		static void Serialized(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly || f.GetValue(mb) != null) {
						continue;
					}
					if (f.FieldType == typeof(string)) {
						f.SetValue(mb, "");
					} else if (f.FieldType.IsArray) {
						f.SetValue(mb, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					} else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) {
						f.SetValue(mb, Activator.CreateInstance(f.FieldType));
					}
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			if (type == typeof(Transform)) {
				return pTransform;
			}
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) {
					return c;
				}
			}
			// A built-in engine component that the missing prefab would hold comes as a blank one.
			if (!typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
				&& typeof(Component).IsAssignableFrom(type)) {
				// Unity's GetComponent gives null here rather than adding the component.
				return AddComponent(type);
			}
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(pTransform, found, includeInactive);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) {
				return;
			}
			found.AddRange(t.gameObject.components.Where(c => c is T && !c.destroyed).Cast<T>());
			foreach (Transform child in t.children) {
				Collect(child, found, includeInactive);
			}
		}

		/// <summary>
		/// The options argument is ignored; Unity uses it to decide whether a message with no
		/// receiver is reported.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineLoop.Send(this, methodName, value);
		}
		public void SendMessage(string methodName, object value = null)
		{
			EngineLoop.Send(this, methodName, value);
		}

		public static GameObject Find(string name)
		{
			// Leading slashes are trimmed, so "/A" matches an active object named A at any depth,
			// while Unity takes a leading slash to mean a root object.
			string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in EngineLoop.Live()) {
				if (go.name == parts[0] && go.activeInHierarchy && (parts.Length == 1 || go.transform.parent == null)) {
					return parts.Length == 1 ? go : go.transform.Find(parts[1]).gameObject;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.Live()) {
				if (go.tag == tag && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject pGameObject;

		public GameObject gameObject { get { return pGameObject; } }
		public Transform transform { get { return pGameObject.transform; } }
		public string tag { get { return pGameObject.tag; } set { pGameObject.tag = value; } }
		public override string name { get { return pGameObject.name; } set { pGameObject.name = value; } }

		public T GetComponent<T>() { return pGameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return pGameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return pGameObject.GetComponentsInChildren<T>(includeInactive); }

		// Set-up after the component is put on its object.
		internal virtual void OnAttached() { }
		// After Instantiate copied it: deep copies, and references into the copied hierarchy.
		internal virtual void OnCloned(Func<object, object> remap) { }
		internal Component ShallowCopy()
		{
			var c = (Component)MemberwiseClone();
			c.destroyed = false;
			c.destroyPending = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		internal bool pEnabled = true;

		public bool isActiveAndEnabled { get { return pEnabled && gameObject.activeInHierarchy; } }
		public bool enabled {
			get { return pEnabled; }
			set {
				if (pEnabled == value) {
					return;
				}
				pEnabled = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken && !gameObject.IsTemplate) {
					EngineLoop.Call(mb, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
