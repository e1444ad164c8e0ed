// A plain stand-in for the Unity engine (the host program), not Unity itself: only the members
// the game's scripts call, with the behaviour they rely on. The example drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name = string.Empty;

		static bool Null(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Null(a) ? Null(b) : !Null(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Null(o); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = source.CloneTree(null, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) c.Remap(map);
			Host.Awaken(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		/// <summary>
		/// Destroy takes effect at once here; Unity's Destroy waits until the end of the current
		/// frame.
		/// </summary>
		public static void Destroy(Object o) { DestroyImmediate(o); }

		public static void DestroyImmediate(Object o)
		{
			if (Null(o)) return;
			if (o is GameObject) ((GameObject)o).Kill();
			else if (o is Component) { Component c = (Component)o; c.gameObject.components.Remove(c); c.Kill(); }
			else o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is GameObject ? (GameObject)o : o is Component ? ((Component)o).gameObject : null;
			// A child here keeps its whole root, while Unity's DontDestroyOnLoad works only on
			// root objects and warns about others.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true, keep, prefab;
		public Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.Add(this);
		}

		public bool active { get { return self; } set { SetActive(value); } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public GameObject gameObject { get { return this; } }

		public void SetActive(bool value)
		{
			var was = Host.ActiveBehaviours(this);
			self = value;
			Host.Changed(this, was);
		}

		public void SetActiveRecursively(bool value)
		{
			var was = Host.ActiveBehaviours(this);
			foreach (Transform t in transform.Tree()) t.gameObject.self = value;
			Host.Changed(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (!Host.Building && !prefab) Host.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		/// <summary>
		/// Inactive children are searched too, whereas Unity's GetComponentInChildren skips
		/// inactive objects by default.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class
		{
			foreach (Transform t in transform.Tree())
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string method) { SendMessage(method, null); }
		/// <summary>
		/// Components without a matching method are passed over silently; Unity's SendMessage logs
		/// an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string method, object value)
		{
			foreach (Component c in components.ToList())
			{
				MethodInfo m = Host.Method(c.GetType(), method);
				if (m != null && c is MonoBehaviour) Host.Call(c, m, value);
			}
		}

		public static GameObject Find(string name)
		{
			// A name containing '/' gives null here, though Unity's Find accepts it as a path.
			if (name.Contains('/')) return null;
			return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.prefab);
		}

		internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(name);
			copy.self = self;
			map[this] = copy;
			copy.transform.CopyFrom(transform);
			copy.transform.parent = parent;
			map[transform] = copy.transform;
			foreach (Component c in components.Skip(1))
			{
				Component cc = c.Copy();
				cc.gameObject = copy;
				if (cc is MonoBehaviour) ((MonoBehaviour)cc).awoken = ((MonoBehaviour)cc).started = false;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children.ToList()) child.gameObject.CloneTree(copy.transform, map);
			return copy;
		}

		internal void Kill()
		{
			foreach (Transform t in transform.Tree().Reverse().ToList())
			{
				foreach (Component c in t.gameObject.components.ToList()) c.Kill();
				t.gameObject.destroyed = true;
				Host.objects.Remove(t.gameObject);
			}
			if (transform.parent != null) transform.parent.children.Remove(transform);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }

		internal virtual Component Copy() { return (Component)MemberwiseClone(); }

		// Unity points the copy's references into its own copied hierarchy.
		internal void Remap(Dictionary<object, object> map)
		{
			for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					object to;
					if (v is Object && map.TryGetValue(v, out to)) f.SetValue(this, to);
					else if (v is Object[] && f.Name != "components")
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out to)) a.SetValue(to, i);
						f.SetValue(this, a);
					}
				}
		}

		internal virtual void Kill()
		{
			if (destroyed) return;
			if (this is MonoBehaviour && ((MonoBehaviour)this).awoken) Host.Message(this, "OnDestroy");
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.Start(this, routine); }
		public Coroutine StartCoroutine(string method, object value = null)
		{
			return Host.Start(this, (IEnumerator)Host.Call(this, Host.Method(GetType(), method), value));
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform up_;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// These are stored per object and never combined with a parent's, so moving a parent
		/// leaves its children where they were, unlike Unity.
		/// </summary>
		public Vector3 position, localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return up_; }
			set
			{
				if (up_ != null) up_.children.Remove(this);
				up_ = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Transform root { get { return up_ == null ? this : up_.root; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// This is the same as eulerAngles here; in Unity the two differ under a rotated parent.
		/// </summary>
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public void Rotate(Vector3 euler) { rotation = rotation * Quaternion.Euler(euler); }
		public void LookAt(Transform target, Vector3 worldUp) { rotation = Quaternion.LookRotation(target.position - position, worldUp); }

		internal IEnumerable<Transform> Tree()
		{
			yield return this;
			foreach (Transform c in children.ToList()) foreach (Transform t in c.Tree()) yield return t;
		}

		internal void CopyFrom(Transform t) { position = t.position; rotation = t.rotation; localScale = t.localScale; }
	}
}
