// Stand-in for the Unity engine (object model): objects that compare equal to null once destroyed,
// game objects with tags, layers and active flags, components, a real transform hierarchy,
// Instantiate copying a hierarchy and Find* over the active objects of the loaded scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal bool destroyed;

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		// Destroyed at the end of the frame, as in Unity.
		public static void Destroy(Object o)
		{
			if (!Dead(o)) Scene.pendingDestroy.Add(o);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			GameObject go = copy as GameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go == null)
			{
				// Only the component is copied, sharing the original's game object, whereas Unity
				// clones the whole game object the component is on and returns the copy's matching
				// component.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = Clone(go, map);
			root.name = go.name + "(Clone)";
			foreach (var pair in map)
			{
				var comp = pair.Key as Component;
				if (comp != null && !(comp is Transform)) Copier.CopyFields(comp, (Component)pair.Value, map);
			}
			root.transform.SetWorld(go.transform.position, go.transform.rotation, go.transform.lossyScale);
			return root;
		}

		static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
			map[src] = dst;
			map[src.transform] = dst.transform;
			Transform st = src.transform, dt = dst.transform;
			dt.localPositionV = st.localPositionV; dt.localRotationV = st.localRotationV; dt.localScaleV = st.localScaleV;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.children.ToArray())
			{
				GameObject cc = Clone(child.gameObject, map);
				cc.transform.parentT = dt;
				dt.children.Add(cc.transform);
			}
			return dst;
		}
	}

	// Copies component fields as Unity's serialisation does: engine components keep all their state,
	// scripts their public fields; references inside the copied hierarchy point at the copies.
	static class Copier
	{
		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engine = IsEngine(src.GetType());
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, engine && f.FieldType == typeof(Material[])));
				}
			}
		}

		static bool IsEngine(Type t) { return t.Namespace == "UnityEngine"; }

		static object Copy(object v, Dictionary<Object, Object> map, bool ownMaterials)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null)
			{
				Object m;
				if (map.TryGetValue(o, out m)) return m;
				return ownMaterials && o is Material ? new Material((Material)o) : o;
			}
			Type t = v.GetType();
			// Delegates are handed over as the same reference, so a clone shares the original's
			// handlers, whereas Unity does not serialise delegate fields and does not carry them
			// over on Instantiate.
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			if (t.IsArray)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), map, ownMaterials), i);
				return a;
			}
			if (t.IsValueType) return v;
			// Objects of a class without [Serializable] outside UnityEngine are shared by
			// reference, whereas Unity does not serialise such fields and its clone does not get
			// the original's object.
			if ((t.Attributes & TypeAttributes.Serializable) == 0 && !IsEngine(t)) return v;
			object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsInitOnly) f.SetValue(c, Copy(f.GetValue(v), map, false));
			return c;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelfFlag = true;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform t;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			t = new Transform();
			Attach(t);
			Scene.objects.Add(this);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public Transform transform { get { return t; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return activeSelfFlag && (t.parentT == null || t.parentT.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only the flag changes and coroutines stop. Unlike Unity, no OnEnable or OnDisable
		/// message is sent, and activation runs no Awake.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelfFlag = value;
			if (!value) Coroutines.StopInactive();
		}

		public T AddComponent<T>() where T : Component
		{
			// Nothing is called here, unlike Unity, which runs Awake and OnEnable before
			// AddComponent returns.
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return c as T;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		// The object itself and its active descendants, depth first.
		public T[] GetComponentsInChildren<T>() where T : class
		{
			var list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> list) where T : class
		{
			foreach (Component c in g.components) if (c is T && !c.destroyed) list.Add(c as T);
			foreach (Transform child in g.t.children) if (child.gameObject.activeSelfFlag) Collect(child.gameObject, list);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		/// <summary>
		/// The name is matched whole, whereas Unity walks a name with '/' as a path down the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Scene.Active().FirstOrDefault(g => g.name == name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// Any tag is accepted: an undefined one gives null here, and an empty array in
		/// FindGameObjectsWithTag, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Scene.Active().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Scene.Active().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return go.GetComponent<GUIText>(); } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionV;
		internal Quaternion localRotationV = Quaternion.identity;
		internal Vector3 localScaleV = Vector3.one;

		public Vector3 localPosition { get { return localPositionV; } set { localPositionV = value; } }
		public Quaternion localRotation { get { return localRotationV; } set { localRotationV = value.N; } }
		public Vector3 localScale { get { return localScaleV; } set { localScaleV = value; } }
		public Vector3 localEulerAngles { get { return localRotationV.eulerAngles; } set { localRotationV = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentT == null ? localPositionV : parentT.TransformPoint(localPositionV); }
			set { localPositionV = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotationV : parentT.rotation * localRotationV; }
			set { localRotationV = parentT == null ? value.N : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? localScaleV : Vector3.Scale(parentT.lossyScale, localScaleV); } }

		Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		internal void SetWorld(Vector3 pos, Quaternion rot, Vector3 scale)
		{
			position = pos;
			rotation = rot;
			Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
			localScaleV = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}

		// As in Unity 4, a new parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				SetWorld(p, r, s);
			}
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Only direct children are searched, by exact name, whereas Unity's FindChild also follows
		/// a '/' path through descendants.
		/// </summary>
		public Transform FindChild(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }

		public void Rotate(Vector3 axis, float angle) { localRotationV = localRotationV * Quaternion.AngleAxis(angle, axis); }
		public void Rotate(float x, float y, float z) { localRotationV = localRotationV * Quaternion.Euler(x, y, z); }

		// Direct children, active or not, by index as Unity's enumerator does.
		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return Coroutines.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
	}

	// The loaded scene: every live game object in creation order, and the destroys pending this frame.
	static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();

		internal static IEnumerable<GameObject> Active() { return objects.Where(g => !g.destroyed && g.activeInHierarchy); }

		/// <summary>
		/// Destroyed behaviours get no OnDestroy here, unlike Unity, which sends it.
		/// </summary>
		internal static void FlushDestroys()
		{
			var list = pendingDestroy.ToList();
			pendingDestroy.Clear();
			foreach (Object o in list)
			{
				if (o.destroyed) continue;
				var go = o as GameObject;
				var c = o as Component;
				if (go != null)
				{
					if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
					go.transform.parentT = null;
					Kill(go);
				}
				else if (c != null) { c.destroyed = true; c.gameObject.components.Remove(c); }
				else o.destroyed = true;
			}
			objects.RemoveAll(g => g.destroyed);
			Coroutines.StopInactive();
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) Kill(child.gameObject);
		}

		internal static void Clear()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear();
			pendingDestroy.Clear();
			Coroutines.StopInactive();
		}
	}
}
