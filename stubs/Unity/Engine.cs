// Stand-in for the Unity engine (namespace UnityEngine): not a renderer. It holds the scene's
// objects, runs their magic methods and coroutines frame by frame in real time, and offers the
// host (the player and the tests) a way to drive a scene and read it as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float seconds)
		{
			if (obj != null) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine { internal IEnumerator routine; internal MonoBehaviour owner; internal float resumeAt; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			if (Engine.Step(c)) Engine.coroutines.Add(c);
			return c;
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Layout template;
		private bool active = true;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return null;
		}
		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}
		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		/// A path "A/B" matches an active object B whose parent is named A, at any depth.
		public static GameObject Find(string path)
		{
			return Engine.FindAll(path).FirstOrDefault();
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform mParent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// Setting parent only relinks the child lists and leaves localPosition and localScale as
		/// they were, whereas Unity's parent setter keeps the world position and changes the local
		/// values.
		/// </summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
			}
		}

		/// Relative path, inactive objects included.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.gameObject.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf
	{
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
	}

	public static class Time
	{
		internal static Stopwatch clock = Stopwatch.StartNew();
		internal static float frameTime;
		public static float time { get { return frameTime; } }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Nothing reads timeScale in this stub, so time, deltaTime and WaitForSeconds all follow
		/// the real clock; in Unity a timeScale of 0 freezes them.
		/// </summary>
		public static float timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("ERROR: " + message); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.levelRequested = name; Engine.pendingLevel = name; }
		/// <summary>
		/// Prints a line instead of opening the URL; Quit likewise only sets the flag behind
		/// QuitRequested, and frames keep running.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }
		public static void Quit() { Engine.quit = true; Engine.Print("Application.Quit"); }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		/// The file is named by the setting UNITY_PREFS (default PlayerPrefs.json in the working folder).
		private static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PREFS") ?? "PlayerPrefs.json"; } }
		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		/// <summary>
		/// Each set writes the whole file at once, while Unity writes preferences to disk on Save
		/// or when the application quits.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		/// <summary>
		/// Every value is kept as a string, so GetInt parses whatever is stored under the key,
		/// whichever setter wrote it; Unity keeps int and string values apart.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		/// For the host: forget the cache, so that the file is read again.
		public static void Reload() { values = null; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				// Here the value is the lowercase hex SHA-1 of the machine name, 40 characters and
				// the same on every run on one machine, not an identifier read from the device.
				byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// Reads file:// and http(s):// URLs in the background.
	public class WWW
	{
		private Task<byte[]> task;
		public WWW(string url)
		{
			task = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath)) : new HttpClient().GetByteArrayAsync(url);
		}
		public bool isDone { get { return task.IsCompleted; } }
		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { ARGB32 }

	/// Keeps real pixels, row 0 at the bottom as Unity does.
	public class Texture2D : Texture
	{
		private Color[] pixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		/// <summary>
		/// Format and mipmap are ignored: pixels are always kept as float Colors with no mipmaps.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		private void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			Color[] result = new Color[w * h];
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++) result[j * w + i] = GetPixel(x + i, y + j);
			return result;
		}
		/// <summary>
		/// Does nothing, as there is no GPU copy to upload; GetPixel reads the same array SetPixel
		/// writes, before or after Apply.
		/// </summary>
		public void Apply() { }
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			Resize(image.Width, image.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					byte[] d = image.Data;
					SetPixel(x, y, new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f));
				}
			return true;
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 size;
		public Vector3 center;
	}

	public class Camera
	{
		/// <summary>
		/// Fixed at 1136/640, about 1.775, and this Camera is no Behaviour; Unity's Camera is one
		/// and computes aspect from its viewport.
		/// </summary>
		public float aspect = 1136f / 640f;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		/// <summary>
		/// Only Escape is ever reported, and only in the Frame after the host called Engine.Back;
		/// no keyboard is read.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && Engine.escapeThisFrame; }
	}

	public static class Resources
	{
		/// <summary>
		/// The type argument is ignored: the result is always a template GameObject built from
		/// Resources/NAME.txt, or null when that file is missing.
		/// </summary>
		public static Object Load(string path, Type type) { return Layout.Template(path); }
	}

	public delegate void AndroidJavaRunnable();

	/// The phone's Java side: each call prints one line; runOnUiThread runs its runnable.
	public class AndroidJavaObject : IDisposable
	{
		protected string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable r) { r(); return; }
			Engine.Print("AndroidJavaObject " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			// Unity reads the static Java field; here a new T is made whose class name is
			// className.fieldName, so class "A" and field "b" give "A.b", with no Java behind it.
			return (T)Activator.CreateInstance(typeof(T), className + "." + fieldName, new object[0]);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// The host's side of the engine: load a scene, run frames, click, type, press back, drag, and
	/// read the screen as text.
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		internal static bool escapeThisFrame, escapePressed;
		internal static bool quit;
		internal static List<string> errors = new List<string>();
		internal static string levelRequested;

		/// Lines the stand-ins printed on standard output (URLs opened, SMS sent, phone calls, quit).
		public static List<string> Printed = new List<string>();
		public static bool QuitRequested { get { return quit; } }
		/// The last level the scripts asked for, whether or not it is in the build.
		public static string LevelRequested { get { return levelRequested; } }
		/// Exceptions the scripts threw (the engine logs them and goes on, as Unity does).
		public static List<string> Errors { get { return errors; } }

		internal static void Print(string line)
		{
			Printed.Add(line);
			Console.WriteLine(line);
		}

		/// Starts afresh on a scene: every object of the old one is gone.
		public static void LoadScene(string name)
		{
			quit = false;
			Load(name);
		}

		/// A level with no layout logs an error and the scene stays, as Unity does.
		private static void Load(string name)
		{
			if (!Layout.Exists(name))
			{
				Debug.LogError("Level '" + name + "' is not in the build");
				return;
			}
			foreach (GameObject go in roots.ToList()) DestroyNow(go);
			roots.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			Application.loadedLevelName = name;
			roots.Add(Layout.Instantiate(Layout.Template(name), null, false));
		}

		public static void Frame()
		{
			float now = (float)Time.clock.Elapsed.TotalSeconds;
			Time.deltaTime = now - Time.frameTime;
			Time.frameTime = now;
			escapeThisFrame = escapePressed;
			escapePressed = false;
			// Only Start and Update are ever called; Awake, OnEnable, LateUpdate, OnDisable and
			// OnDestroy, which Unity calls, never run here.
			foreach (Component c in roots.ToList().SelectMany(AllActive).SelectMany(g => g.components.ToList()).ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				if (!mb.started)
				{
					mb.started = true;
					Magic(mb, "Start");
				}
				Magic(mb, "Update");
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.owner.destroyed) coroutines.Remove(co);
				else if (co.owner.gameObject.activeInHierarchy && Ready(co) && !Step(co)) coroutines.Remove(co);
			}
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToList())
			{
				if (d.Value > Time.frameTime) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		public static void RunFor(float seconds)
		{
			Stopwatch sw = Stopwatch.StartNew();
			do
			{
				Frame();
				System.Threading.Thread.Sleep(10);
			} while (sw.Elapsed.TotalSeconds < seconds);
		}

		private static bool Ready(Coroutine co)
		{
			if (co.routine.Current is WWW www) return www.isDone;
			return Time.frameTime >= co.resumeAt;
		}

		internal static bool Step(Coroutine co)
		{
			try
			{
				bool more = co.routine.MoveNext();
				if (more && co.routine.Current is WaitForSeconds w) co.resumeAt = Time.frameTime + w.seconds;
				return more;
			}
			catch (Exception e) { LogException(e); return false; }
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			errors.Add(e.GetType().Name + ": " + e.Message);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// Start and Update are looked up on the component's own type and its bases.
		internal static void Magic(Component c, string method)
		{
			for (System.Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				if (m == null) continue;
				// A Start that returns IEnumerator is invoked but its enumerator is dropped, so
				// its body never runs; Unity runs such a Start as a coroutine.
				Invoke(() => m.Invoke(c, null));
				return;
			}
		}

		internal static void Invoke(Action action)
		{
			try { action(); }
			catch (Exception e) { LogException(e); }
		}

		private static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go == null || go.destroyed) return;
			if (obj is Component c && !(obj is Transform)) { c.destroyed = true; go.components.Remove(c); return; }
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Component comp in go.components) comp.destroyed = true;
			go.destroyed = true;
			go.transform.parent = null;
			roots.Remove(go);
		}

		private static IEnumerable<GameObject> All(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToList())
				foreach (GameObject g in All(t.gameObject)) yield return g;
		}

		private static IEnumerable<GameObject> AllActive(GameObject go)
		{
			return All(go).Where(g => g.activeInHierarchy);
		}

		internal static IEnumerable<GameObject> FindAll(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in roots.ToList().SelectMany(AllActive))
			{
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
				if (i < 0) yield return go;
			}
		}

		/// The newest active object on that path (popups open on top of what came before).
		/// "PATH#K" is the K-th of the objects on that path, as the screen numbers them.
		public static GameObject FindOrNull(string path)
		{
			int hash = path.LastIndexOf('#');
			if (hash < 0) return FindAll(path).LastOrDefault();
			return FindAll(path.Substring(0, hash)).Skip(int.Parse(path.Substring(hash + 1)) - 1).FirstOrDefault();
		}

		public static GameObject Find(string path)
		{
			GameObject go = FindOrNull(path);
			if (go == null) throw new ArgumentException("No active object at " + path);
			return go;
		}

		/// Fires the object's UIButton onClick.
		public static void Click(string path)
		{
			UIButton button = Find(path).GetComponent<UIButton>();
			if (button == null) throw new ArgumentException(path + " is not a button");
			EventDelegate.Execute(button.onClick);
		}

		public static void Type(string path, string text)
		{
			UIInput input = Find(path).GetComponent<UIInput>();
			if (input == null) throw new ArgumentException(path + " is not an input");
			input.value = text;
		}

		public static void Back() { escapePressed = true; }

		/// A swipe: onDragStarted, the scroll view moved by dx, onDragFinished.
		public static void Drag(string path, float dx)
		{
			UIScrollView scroll = Find(path).GetComponent<UIScrollView>();
			if (scroll.onDragStarted != null) Invoke(() => scroll.onDragStarted());
			scroll.transform.localPosition = scroll.transform.localPosition + new Vector3(dx, 0, 0);
			if (scroll.onDragFinished != null) Invoke(() => scroll.onDragFinished());
		}

		/// A call from the phone, as UnitySendMessage: the named method of a script on the object.
		public static void Send(string path, string method, string text)
		{
			foreach (Component c in Find(path).components)
			{
				MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[] { typeof(string) }, null);
				if (m != null) { Invoke(() => m.Invoke(c, new object[] { text })); return; }
			}
			throw new ArgumentException("No method " + method + " on " + path);
		}

		/// The scene name, then each active object that shows something, by path.
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder("[" + Application.loadedLevelName + "]\n");
			List<KeyValuePair<string, string>> lines = new List<KeyValuePair<string, string>>();
			foreach (GameObject go in roots.ToList().SelectMany(AllActive))
			{
				List<string> parts = new List<string>();
				foreach (Component c in go.components)
				{
					if (c is UILabel l && l.text != string.Empty) parts.Add("\"" + l.text.Replace("\n", "\\n") + "\"");
					else if (c is UIInput i) parts.Add("input \"" + i.value + "\"");
					else if (c is UISprite s && !string.IsNullOrEmpty(s.spriteName)) parts.Add("sprite " + s.spriteName);
					else if (c is UITexture tx && tx.mainTexture != null) parts.Add("texture " + tx.mainTexture.width + "x" + tx.mainTexture.height);
					else if (c is UIProgressBar p) parts.Add("bar " + p.value);
					else if (c is UIScrollView) parts.Add("scroll x=" + go.transform.localPosition.x);
					else if (c is UIButton) parts.Add("[button]");
				}
				if (parts.Count == 0) continue;
				string path = go.name;
				for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
				lines.Add(new KeyValuePair<string, string>(path, string.Join(" ", parts)));
			}
			Dictionary<string, int> seen = new Dictionary<string, int>();
			foreach (KeyValuePair<string, string> line in lines)
			{
				seen[line.Key] = seen.GetValueOrDefault(line.Key) + 1;
				string number = lines.Count(l => l.Key == line.Key) > 1 ? "#" + seen[line.Key] : string.Empty;
				sb.Append(line.Key).Append(number).Append(": ").Append(line.Value).Append('\n');
			}
			return sb.ToString();
		}
	}
}
