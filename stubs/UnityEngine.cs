// Stand-in for the Unity engine, which is not rebuilt: what the scripts call, and Engine, the hooks that a
// host plays it by. Each call that reaches the host prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		/// <summary>
		/// Only a null reference gives false in this stub, unlike Unity, where a destroyed object
		/// also gives false.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// A component passed here throws on the cast in this stub, unlike Unity, which keeps the
		/// component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
		/// <summary>
		/// Gives a new empty GameObject named after the original, unlike Unity, which copies the
		/// original and its components.
		/// </summary>
		public static Object Instantiate(Object original) { return new GameObject(original.name + "(Clone)"); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
	}

	public class MonoBehaviour : Component {
		public static void print(object message) { Debug.Log(message); }
		// Runs the coroutine through; each WWW that it waits for is already done.
		public void StartCoroutine(IEnumerator routine) { while (routine.MoveNext()) { } }
		public void Invoke(string methodName, float time) { Engine.Later(time, () => Engine.Send(this, methodName)); }
	}

	public class GameObject : Object {
		public List<Component> components = new();
		public Transform transform = new();
		public bool activeInHierarchy = true, kept;
		public GameObject(string name = "New Game Object") { this.name = name; Engine.objects.Add(this); }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Type.GetType("UnityEngine." + className)); }
		Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			Engine.Send(component, "Awake");
			Engine.Later(0, () => Engine.Send(component, "Start"));
			return component;
		}
		/// <summary>
		/// Only deactivation sends a message here, unlike Unity, which also sends OnEnable when an
		/// object is activated.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeInHierarchy && !value)
				foreach (Component c in components.ToArray()) Engine.Send(c, "OnDisable");
			activeInHierarchy = value;
		}
	}

	public class Transform { public Vector3 position, localScale; }

	public class GUITexture : Component {
		public Rect pixelInset;
		public Texture texture;
		public Rect GetScreenRect()
		{
			return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class Texture : Object { }
	public class TextAsset : Object { public string text; }

	public record struct Rect(float x, float y, float width, float height) {
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}
	public record struct Vector2(float x, float y);
	public record struct Vector3(float x, float y, float z) { public static Vector3 zero; }

	/// <summary>
	/// A fixed 1280 by 720 screen, where Unity reports the device's real size.
	/// </summary>
	public static class Screen { public static int width = 1280, height = 720, sleepTimeout; }
	public static class SleepTimeout { public const int NeverSleep = -1; }
	public static class Time { public static float time; }
	public enum KeyCode { None, Escape = 27 }

	public static class Input {
		internal static KeyCode key;
		internal static Vector2? tap;
		public static bool GetKeyDown(KeyCode code) { return key == code; }
		/// <summary>
		/// The button number is ignored in this stub, unlike Unity, which tracks each button
		/// separately.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return tap != null; }
		public static Vector2 mousePosition { get { return tap.Value; } }
	}

	public static class PlayerPrefs {
		public static Dictionary<string, string> saved = new();
		public static bool HasKey(string key) { return saved.ContainsKey(key); }
		public static void SetString(string key, string value) { saved[key] = value; }
		public static string GetString(string key) { return saved.GetValueOrDefault(key, ""); }
	}

	public static class Application {
		public static string loadedLevelName = "";
		public static void OpenURL(string url) { Debug.Log("Unity: OpenURL " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// Assets under Resources/ beside the program: a text asset is a .xml file, a prefab a .prefab file.
	public static class Resources {
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".xml")) return new TextAsset { name = path, text = File.ReadAllText(file + ".xml") };
			return File.Exists(file + ".prefab") ? new Object { name = path } : null;
		}
	}

	// A real HTTP download, done when it is made; error holds the failure.
	public class WWW {
		public string error;
		public Texture texture;
		/// <summary>
		/// Blocks until the download ends and gives an empty Texture, unlike Unity's WWW, which
		/// loads in the background and decodes the image.
		/// </summary>
		public WWW(string url)
		{
			try {
				using HttpClient client = new();
				HttpResponseMessage answer = client.GetAsync(url).GetAwaiter().GetResult();
				if (answer.IsSuccessStatusCode) texture = new Texture();
				else error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			} catch (Exception e) { error = e.Message; }
		}
	}

	public class AndroidJavaObject {
		protected string className;
		public void Call(string methodName, params object[] args) { Debug.Log("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
	}

	// What the engine does between the scripts, for the host to play.
	public static class Engine {
		public static List<GameObject> objects = new();
		static List<(float time, Action call)> later = new();

		public static void Reset()
		{
			objects.Clear();
			later.Clear();
			Time.time = Screen.sleepTimeout = 0;
			Application.loadedLevelName = "";
		}

		public static void Later(float delay, Action call) { later.Add((Time.time + delay, call)); }

		// To a live object's script that has such a method.
		public static void Send(Component to, string message, params object[] args)
		{
			MethodInfo method = to.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && objects.Contains(to.gameObject)) method.Invoke(to, args);
		}

		static void SendAll(string message, params object[] args)
		{
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components.ToArray())
					if (o.activeInHierarchy) Send(c, message, args);
		}

		// What has fallen due runs (new scripts' Start first), then each script Updates with this key and tap.
		public static void Frame(KeyCode key = KeyCode.None, Vector2? tap = null)
		{
			for (int i; (i = later.FindIndex(l => l.time <= Time.time)) >= 0; )
			{
				Action call = later[i].call;
				later.RemoveAt(i);
				call();
			}
			Input.key = key;
			Input.tap = tap;
			SendAll("Update");
			Input.key = KeyCode.None;
			Input.tap = null;
		}

		// Loads a scene: the objects not kept go, and the rest hear OnLevelWasLoaded.
		public static void LoadScene(string name)
		{
			Application.loadedLevelName = name;
			objects.RemoveAll(o => !o.kept);
			SendAll("OnLevelWasLoaded", 0);
		}
	}
}
