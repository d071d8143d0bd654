// Stand-in for the Unity engine's scene (UnityEngine): objects, game objects, components,
// behaviours and transforms, with the rules that the game's scripts rely on. Not Unity itself:
// the host that loads the scene and runs the frame loop is stood in for by Engine (stand-in only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>A destroyed object compares equal to null.</summary>
	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Deferred to the end of the frame, or until delay seconds have passed.</summary>
		public static void Destroy(Object obj, float delay = 0)
		{
			if (!IsNull(obj))
				Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				obj.DestroyNow();
		}
		internal virtual void DestroyNow() { destroyed = true; }
		/// <summary>The stand-in loads no other scene, so every object survives.</summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Engine.objects)
			{
				var found = go.activeInHierarchy ? go.GetComponent(typeof(T)) : null;
				if (found != null)
					return (T)(Object)found;
			}
			return null;
		}

		/// <summary>
		/// Copies the whole hierarchy of a game object (or of a component's object) with its
		/// components' public and [SerializeField] fields; references into the copied hierarchy point
		/// at the copies. The copy is a root named "name(Clone)" and wakes if it is active.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var component = original as Component;
			var source = component != null ? component.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			if (copy.activeSelf)
				Engine.Activate(copy, true);
			return component != null ? map[component] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			for (int i = 1; i < source.components.Count; i++)
			{
				var c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
				c.go = copy;
				copy.components.Add(c);
				map[source.components[i]] = c;
			}
			for (int i = 0; i < source.transform.childCount; i++)
				CopyTree(source.transform.GetChild(i).gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
		{
			for (var t = source.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
						f.SetValue(copy, Remap(f.GetValue(source), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			var o = value as Object;
			Object mapped;
			if (o != null)
				return map.TryGetValue(o, out mapped) ? mapped : o;
			var list = value as IList;
			if (list == null)
				return value;
			var array = value as Array;
			var copy = array != null ? Array.CreateInstance(array.GetType().GetElementType(), array.Length) : (IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++)
				if (array != null)
					copy[i] = Remap(list[i], map);
				else
					copy.Add(Remap(list[i], map));
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Nothing is sent while the object is inactive in the hierarchy.</summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (activeInHierarchy != was)
				Engine.Activate(this, !was);
		}

		/// <summary>Awake, then OnEnable, when the object is active in the hierarchy.</summary>
		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		/// <summary>This object's and its active descendants' components.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			Collect(found);
			return found.ToArray();
		}
		void Collect<T>(List<T> found) where T : Component
		{
			foreach (var c in components)
				if (c is T && !c.destroyed)
					found.Add((T)c);
			for (int i = 0; i < transform.childCount; i++)
				if (transform.GetChild(i).gameObject.activeSelf)
					transform.GetChild(i).gameObject.Collect(found);
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			while (transform.childCount > 0)
				transform.GetChild(transform.childCount - 1).gameObject.DestroyNow();
			for (int i = components.Count - 1; i > 0; i--)
				components[i].DestroyNow();
			transform.Attach(null);
			destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>OnDisable, then OnDestroy, for a behaviour that has woken.</summary>
		internal override void DestroyNow()
		{
			// Destroying a Transform is silently ignored in this stub, unlike Unity, which refuses
			// it with an error.
			if (destroyed || this is Transform)
				return;
			var b = this as Behaviour;
			if (awoken && b != null && b.enabled && go.activeInHierarchy)
				Engine.Send(this, "OnDisable");
			if (awoken)
				Engine.Send(this, "OnDestroy");
			go.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value == m_Enabled)
					return;
				m_Enabled = value;
				if (awoken && go.activeInHierarchy)
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var m = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentTransform == null ? m : parentTransform.localToWorldMatrix * m;
			}
		}
		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.localToWorldMatrix.MultiplyPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.localToWorldMatrix.inverse.MultiplyPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		/// <summary>
		/// lossyScale is private in this stub, unlike Unity, where scripts can read it.
		/// </summary>
		Vector3 lossyScale
		{
			get
			{
				if (parentTransform == null)
					return localScl;
				var s = parentTransform.lossyScale;
				return new Vector3(s.x * localScl.x, s.y * localScl.y, s.z * localScl.z);
			}
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = go.activeInHierarchy;
				Attach(value);
				position = p;
				rotation = r;
				var ps = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				if (go.activeInHierarchy != was)
					Engine.Activate(go, !was);
			}
		}

		internal void Attach(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}
	}

	/// <summary>
	/// Stand-in only: the host's frame loop. Frame runs one frame of 0.02 s: pending Starts,
	/// FixedUpdate, Update, LateUpdate, then the destroys that are due; Clear empties the scene.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static int frame;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Frame()
		{
			// FixedUpdate runs once a frame in this stub; Unity runs it once for each fixed step
			// that has passed, which may be zero or several.
			Step("FixedUpdate");
			Step("Update");
			Step("LateUpdate");
			for (int i = 0; i < destroys.Count; i++)
			{
				if (destroys[i].Value > Time.time + 0.0001f)
					continue;
				var o = destroys[i].Key;
				destroys.RemoveAt(i--);
				Object.DestroyImmediate(o);
			}
			Input.EndFrame();
			frame++;
			Time.time = frame * Time.fixedDeltaTime;
		}

		/// <summary>
		/// Destroys every object at once, the newest first, and resets the time, the mouse and
		/// pending destroys.
		/// </summary>
		public static void Clear()
		{
			while (objects.Count > 0)
			{
				var root = objects[objects.Count - 1];
				while (root.transform.parent != null)
					root = root.transform.parent.gameObject;
				root.DestroyNow();
			}
			destroys.Clear();
			frame = 0;
			Time.time = 0;
			Input.SetMouse(Vector3.zero, false);
			Input.EndFrame();
		}

		static void Step(string message)
		{
			var all = new List<Component>();
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					all.AddRange(go.components);
			foreach (var c in all)
			{
				var b = c as MonoBehaviour;
				if (b == null || b.destroyed || !b.awoken || !b.enabled || !b.go.activeInHierarchy)
					continue;
				if (!b.started)
				{
					b.started = true;
					Send(b, "Start");
					if (b.destroyed || !b.enabled || !b.go.activeInHierarchy)
						continue;
				}
				Send(b, message);
			}
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour))
				return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (!c.destroyed && ((Behaviour)c).enabled && c.go.activeInHierarchy)
				Send(c, "OnEnable");
		}

		/// <summary>Wakes or disables the parts of a hierarchy that follow its new state.</summary>
		internal static void Activate(GameObject go, bool on)
		{
			foreach (var c in go.components.ToArray())
				if (on)
					Wake(c);
				else if (c is MonoBehaviour && c.awoken && ((Behaviour)c).enabled)
					Send(c, "OnDisable");
			for (int i = 0; i < go.transform.childCount; i++)
				if (go.transform.GetChild(i).gameObject.activeSelf)
					Activate(go.transform.GetChild(i).gameObject, on);
		}

		internal static void Send(Component c, string message)
		{
			MethodInfo m;
			var key = c.GetType().FullName + "." + message;
			if (!methods.TryGetValue(key, out m))
			{
				for (var t = c.GetType(); m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null)
				return;
			try
			{
				m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				// An exception from a message reaches the caller of Frame, SetActive or
				// AddComponent in this stub, unlike Unity, which logs it and goes on with the
				// other scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
