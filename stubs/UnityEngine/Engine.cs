// Part of the plain Unity stand-in: time, input, screen, application, resources, logging,
// player prefs and the blank components (renderers, animation, audio, text, camera, physics).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, time;
		public static int frameCount;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static KeyCode key;
		static bool clicked;
		static Vector2 click;
		public static Vector3 mousePosition;

		/// <summary>Host: the key goes down and up within this frame.</summary>
		public static void Press(KeyCode k) { key = k; }
		/// <summary>Host: a tap at a GUI point (origin at the top left) within this frame.</summary>
		public static void Click(Vector2 guiPoint)
		{
			clicked = true;
			click = guiPoint;
			mousePosition = new Vector3(guiPoint.x, Screen.height - guiPoint.y, 0);
		}
		internal static bool Clicked(Rect r) { return clicked && r.Contains(click); }
		internal static void EndFrame() { key = KeyCode.None; clicked = false; }

		public static bool GetKeyDown(KeyCode k) { return key == k; }
		public static bool GetKeyUp(KeyCode k) { return key == k; }
		/// <summary>
		/// Only "Fire1" answers, with this step's click, and any other name gives false, where
		/// Unity throws for a button not set up in its Input Manager.
		/// </summary>
		public static bool GetButtonUp(string button) { return clicked && button == "Fire1"; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, unlike Unity, which reports the device's real screen.
		/// </summary>
		public static int width = 480, height = 800;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum iPhoneMovieControlMode { Full, Minimal, CancelOnTouch, Hidden }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight }

	public static class Application
	{
		public static bool quit;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
		/// <summary>
		/// Always a local network, unlike Unity, which reports the device's real connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void LoadLevel(string scene) { Host.Request(scene); }
		public static AsyncOperation LoadLevelAsync(string scene) { return Host.Request(scene); }
		/// <summary>
		/// Only logs, where Unity opens the address in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { quit = true; Debug.Log("Quit"); }
	}

	public static class iPhoneUtils
	{
		/// <summary>
		/// Only logs, where Unity plays the movie.
		/// </summary>
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode mode) { Debug.Log("PlayMovie " + path); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.Load(path); }
		public static Object Load(string path, Type type)
		{
			Object o = Host.Load(path);
			return type.IsInstanceOfType(o) ? o : null;
		}
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		static void Write(string level, object message)
		{
			string line = level + message;
			Host.Log.Add(line);
			Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints;
		/// <summary>Host: the file the prefs live in between runs; null keeps them in memory.</summary>
		public static string File;

		static Dictionary<string, int> Ints
		{
			get
			{
				if (ints == null)
				{
					ints = new Dictionary<string, int>();
					if (File != null && System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File))
							ints[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
				}
				return ints;
			}
		}

		public static int GetInt(string key, int defaultValue) { int v; return Ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value)
		{
			Ints[key] = value;
			if (File != null) System.IO.File.WriteAllLines(File, ints.Select(p => p.Key + "=" + p.Value));
		}
		public static void DeleteAll() { ints = new Dictionary<string, int>(); }
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class Texture : Object { public int width, height; }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixel(int x, int y, Color c) { }
		public void Apply() { }
		public void ReadPixels(Rect source, int x, int y, bool mipmap) { }
		/// <summary>
		/// Always an empty array, unlike Unity, which encodes the pixels as PNG; SetPixel, Apply
		/// and ReadPixels above do nothing.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Gives a shader even for a name that does not exist, where Unity gives null.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Shader shader) { }
		public void SetColor(string property, Color c) { if (property == "_Color") color = c; }
		public void SetTexture(string property, Texture t) { if (property == "_MainTex") mainTexture = t; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material(null);
		internal override Component Copy()
		{
			Renderer r = (Renderer)base.Copy();
			r.material = new Material(null) { color = material.color, mainTexture = material.mainTexture };
			return r;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices, normals;
		public int[] triangles;
		public Vector2[] uv;
	}

	public class MeshFilter : Component { public Mesh sharedMesh; }

	public class AnimationState
	{
		public string name;
		public float length;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> clips = new List<AnimationState>();
		public string playing;
		float started;

		/// <summary>Host: a blank clip of the given length.</summary>
		public void AddClip(string clip, float length) { clips.Add(new AnimationState { name = clip, length = length }); }
		public AnimationState this[string clip] { get { return clips.FirstOrDefault(c => c.name == clip); } }
		public int GetClipCount() { return clips.Count; }
		public IEnumerator GetEnumerator() { return clips.GetEnumerator(); }
		public bool isPlaying { get { AnimationState s = this[playing ?? string.Empty]; return s != null && Time.time - started < s.length; } }

		public bool Play() { return Play(clips.Count > 0 ? clips[0].name : null); }
		public bool Play(string clip)
		{
			playing = clip;
			started = Time.time;
			return this[clip ?? string.Empty] != null;
		}
		/// <summary>
		/// Switches at once with no blend, where Unity fades over the given time.
		/// </summary>
		public void CrossFade(string clip, float fade) { Play(clip); }
		public void Stop() { playing = null; }
		internal override Component Copy()
		{
			Animation a = (Animation)base.Copy();
			a.clips = clips.ToList();
			return a;
		}
	}

	public class AudioClip : Object { public float length; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip, lastOneShot;
		public bool loop, playOnAwake, isPlaying;
		public float volume = 1;
		/// <summary>
		/// isPlaying stays true until Stop or Pause, unlike Unity, where it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { lastOneShot = c; }
	}

	public class TextMesh : Component { public string text = string.Empty; }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public float fieldOfView = 60;
		/// <summary>
		/// The first camera on any active object, whatever its tag, where Unity takes the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		public static Camera mainCamera { get { return main; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = (float)Math.Tan(fieldOfView * Math.PI / 360) * p.z / (Screen.height * 0.5f);
			return transform.position + transform.rotation * new Vector3((p.x - Screen.width * 0.5f) * k, (p.y - Screen.height * 0.5f) * k, p.z);
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider { public Vector3 size = Vector3.one; }

	public struct RaycastHit { public Transform transform; public float distance; }

	public static class Physics
	{
		/// <summary>
		/// Only BoxColliders can be hit here; Unity tests every collider type.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = distance };
			foreach (GameObject go in Host.Objects.Where(g => g.activeInHierarchy))
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null) continue;
				Quaternion inv = Quaternion.Inverse(go.transform.rotation);
				Vector3 o = inv * (origin - go.transform.position), d = inv * direction, s = go.transform.localScale;
				float near = 0, far = distance;
				float[] po = { o.x, o.y, o.z }, pd = { d.x, d.y, d.z }, half = { box.size.x * s.x / 2, box.size.y * s.y / 2, box.size.z * s.z / 2 };
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(pd[i]) < 1e-7f) { if (Math.Abs(po[i]) > half[i]) near = far + 1; continue; }
					float a = (-half[i] - po[i]) / pd[i], b = (half[i] - po[i]) / pd[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far && near < hit.distance) hit = new RaycastHit { transform = go.transform, distance = near };
			}
			return hit.transform != null;
		}
	}

	public class GUIStyle { public TextAnchor alignment; }

	// The host calls OnGUI once a frame, as its repaint event.
	public enum EventType { Repaint }
	public class Event { public static readonly Event current = new Event(); public EventType type = EventType.Repaint; }

	public static class GUI
	{
		public static int depth;
		/// <summary>
		/// Nothing is drawn; the call is only recorded in Host.Drawn.
		/// </summary>
		public static void DrawTexture(Rect r, Texture t) { Host.Drawn.Add(t.name + " at " + r); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Input.Clicked(r); }
		public static bool Button(Rect r, Texture t, GUIStyle style)
		{
			DrawTexture(r, t);
			return Input.Clicked(r);
		}
	}
}
