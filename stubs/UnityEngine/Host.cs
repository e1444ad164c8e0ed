// Part of the plain Unity stand-in: the host's side that Unity keeps inside the engine. It holds
// the scene objects, the registered scenes and assets, the frame loop and the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { internal virtual bool Ready { get { return true; } } }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal bool done;
		internal override bool Ready { get { return done; } }
	}

	public class WaitForSeconds : YieldInstruction
	{
		float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
		internal override bool Ready { get { return Time.time >= until - 1e-5f; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
		internal override bool Ready { get { return isDone; } }
	}

	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<Object>> makers = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static string pending;
		static AsyncOperation pendingOp;
		internal static bool Building;
		public static string Scene;
		public static List<string> Log = new List<string>();
		public static List<string> Drawn = new List<string>();
		public static string ResourceFolder = AppContext.BaseDirectory + "Resources/";

		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		public static void Register(string scene, Action build) { scenes[scene] = build; }
		/// <summary>A blank asset that Resources.Load gives for the path; "Folder/*" serves a whole folder.</summary>
		public static void Asset(string path, Func<Object> make) { makers[path] = make; }

		/// <summary>Drops every object, coroutine and asset: a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) go.Kill();
			objects.Clear();
			routines.Clear();
			assets.Clear();
			makers.Clear();
			Log.Clear();
			pending = null;
			Time.time = 0;
			Time.frameCount = 0;
		}

		internal static Object Load(string path)
		{
			Object o;
			if (assets.TryGetValue(path, out o)) return o;
			Func<Object> make;
			if (makers.TryGetValue(path, out make) || makers.TryGetValue(path.Substring(0, path.LastIndexOf('/') + 1) + "*", out make))
			{
				bool was = Building;
				Building = true;
				o = make();
				Building = was;
				if (o is GameObject)
					foreach (Transform t in ((GameObject)o).transform.Tree())
					{
						t.gameObject.prefab = true;
						objects.Remove(t.gameObject);
					}
			}
			else
			{
				// With no registered maker, only a .txt file is read from disk, as a TextAsset;
				// any other path gives null, where Unity loads any asset type from its Resources
				// folders.
				string file = ResourceFolder + path + ".txt";
				if (!System.IO.File.Exists(file)) return null;
				o = new TextAsset(System.IO.File.ReadAllText(file));
			}
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = o;
			return o;
		}

		internal static void Add(GameObject go) { objects.Add(go); }

		public static void LoadLevel(string scene)
		{
			Action build;
			if (scene == null || !scenes.TryGetValue(scene, out build))
			{
				Debug.LogError("Level '" + scene + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) go.Kill();
			var before = new HashSet<GameObject>(objects);
			Scene = scene;
			Debug.Log("== scene " + scene);
			Building = true;
			build();
			Building = false;
			foreach (GameObject go in objects.Where(g => !before.Contains(g) && g.transform.parent == null).ToList()) Awaken(go);
		}

		internal static AsyncOperation Request(string scene)
		{
			pending = scene ?? string.Empty;
			pendingOp = new AsyncOperation();
			return pendingOp;
		}

		internal static void Awaken(GameObject root)
		{
			foreach (Transform t in root.transform.Tree())
				foreach (MonoBehaviour c in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Wake(c);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Message(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
		}

		internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject go)
		{
			return new HashSet<MonoBehaviour>(go.transform.Tree().Where(t => t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).Where(b => b.awoken));
		}

		internal static void Changed(GameObject go, HashSet<MonoBehaviour> was)
		{
			if (Building || go.prefab) return;
			foreach (Transform t in go.transform.Tree().Where(t => t.gameObject.activeInHierarchy).ToList())
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (!b.awoken) Wake(b);
					else if (!was.Contains(b) && b.enabled) Message(b, "OnEnable");
				}
		}

		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo found;
			var key = Tuple.Create(type, name);
			if (!methods.TryGetValue(key, out found)) methods[key] = found = Find(type, name);
			return found;
		}

		static MethodInfo Find(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
				if (m != null) return m;
			}
			return null;
		}

		internal static object Message(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name);
			return m == null ? null : Call(c, m, null);
		}

		internal static object Call(object target, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (routine == null) { c.done = true; return c; }
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
			if (more)
			{
				c.wait = c.routine.Current;
				c.frame = Time.frameCount;
			}
			else
			{
				c.done = true;
				routines.Remove(c);
			}
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToList())
				if (go.activeInHierarchy)
					foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
						if (b.awoken && b.enabled && !b.destroyed && go.activeInHierarchy) yield return b;
		}

		/// <summary>One frame of the game: Start, Update, coroutines, OnGUI, then a requested scene load.</summary>
		public static void Step(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			Drawn.Clear();
			foreach (MonoBehaviour b in Live())
				if (!b.started)
				{
					b.started = true;
					IEnumerator r = Message(b, "Start") as IEnumerator;
					if (r != null) Start(b, r);
				}
			foreach (MonoBehaviour b in Live()) if (b.started) Message(b, "Update");
			foreach (Coroutine c in routines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { routines.Remove(c); continue; }
				YieldInstruction y = c.wait as YieldInstruction;
				bool ready = y != null ? y.Ready : c.wait is WWW ? ((WWW)c.wait).isDone : Time.frameCount > c.frame;
				if (ready) Advance(c);
			}
			foreach (MonoBehaviour b in Live()) if (b.started) Message(b, "OnGUI");
			Input.EndFrame();
			if (pending != null)
			{
				string scene = pending;
				AsyncOperation op = pendingOp;
				pending = null;
				LoadLevel(scene);
				// The asynchronous load runs and finishes within this one step, where Unity loads
				// over several frames.
				op.isDone = true;
			}
		}
	}
}
