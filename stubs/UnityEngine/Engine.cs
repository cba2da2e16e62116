// Stand-in for the Unity engine (namespace UnityEngine): not Unity. It holds the members that the
// game's scripts call and runs their lifecycle, coroutines, scene loads, keys and web requests as
// ../shared/DESIGN.md says. Engine is the host side: the scene list, the frame and the key press.
// Nothing is drawn, simulated or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static string scene;
		public static bool quit;
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static string next;
		internal static double now;
		internal static int frame;
		static KeyCode pressed;

		public static void Press(KeyCode key)
		{
			pressed = key;
		}

		public static void Load(string name)
		{
			next = null;
			objects.Clear();
			routines.Clear();
			scene = name;
			Console.WriteLine("LoadLevel: " + name);
			scenes[name]();
		}

		public static void Frame(float deltaTime)
		{
			frame++;
			now += deltaTime;
			Time.deltaTime = deltaTime;
			Input.key = pressed;
			pressed = KeyCode.None;
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					Run(() => { if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine); });
				}
			foreach (MonoBehaviour b in behaviours)
				if (b.started && b.enabled && b.gameObject.activeInHierarchy)
					Run(() => Call(b, "Update"));
			foreach (Coroutine c in routines.ToArray())
				if (routines.Contains(c) && c.frame < frame && now + 1e-6 >= c.at)
					c.Step();
			Input.key = KeyCode.None;
			if (next != null)
				Load(next);
		}

		// A script's exception is printed and the frame goes on, as in Unity.
		public static void Run(Action action)
		{
			try {
				action();
			} catch (Exception e) {
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}

		internal static object Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal int frame;
		internal double at;

		// Runs up to the next yield; WaitForSeconds resumes when its time is up, anything else
		// (null, WWW) on the next frame.
		internal void Step()
		{
			bool more = false;
			Engine.Run(() => more = routine.MoveNext());
			if (!more) {
				Engine.routines.Remove(this);
				return;
			}
			frame = Engine.frame;
			at = Engine.now + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Component
	{
		public GameObject gameObject;
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		internal bool started;

		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Call(this, methodName), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.routines.RemoveAll(c => c.owner == this && c.name == methodName);
		}

		public void Invoke(string methodName, float time)
		{
			StartCoroutine(Later(methodName, time));
		}

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = this, name = name, routine = routine };
			Engine.routines.Add(c);
			c.Step();
			return c;
		}
	}

	public class GameObject
	{
		public string name;
		public GameObject parent;
		public bool activeSelf = true;
		public Transform transform = new Transform();
		public List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (parent == null || parent.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>()
		{
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	// position and localPosition are one value: there is no hierarchy transform.
	public class Transform
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 position { get { return localPosition; } set { localPosition = value; } }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			// A t below 0 extrapolates past a in this stub, unlike Unity, which clamps t to the
			// range 0 to 1.
			return t >= 1 ? b : new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static bool operator ==(Vector3 a, Vector3 b)
		{
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
			return dx * dx + dy * dy + dz * dz < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Vector3 v && this == v;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	public enum KeyCode { None, Return, KeypadEnter, JoystickButton0, LeftArrow, RightArrow, UpArrow, DownArrow, Escape }

	// A key is down for the one frame it is pressed; Return and KeypadEnter also type "\n".
	public static class Input
	{
		internal static KeyCode key;

		public static bool anyKey { get { return key != KeyCode.None; } }
		public static string inputString { get { return key == KeyCode.Return || key == KeyCode.KeypadEnter ? "\n" : ""; } }

		public static bool GetKey(KeyCode k)
		{
			return key == k;
		}

		public static bool GetKeyDown(KeyCode k)
		{
			return key == k;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			Engine.next = name;
		}

		public static void Quit()
		{
			Console.WriteLine("Quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			// Only prints the URL in this stub, unlike Unity, which opens it with the system's
			// handler.
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 in this stub, unlike Unity, where these are read-only and report
		/// the real display.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	// A real HTTP GET to the server that the setting WWW_SERVER names, in place of the scheme and
	// host of the URL; with no WWW_SERVER every request fails without touching the network.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error;
		public byte[] bytes = new byte[0];

		public WWW(string url)
		{
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (string.IsNullOrEmpty(server)) {
				error = "couldn't connect to host: WWW_SERVER is not set";
				return;
			}
			try {
				// The constructor blocks until the download ends or the ten-second timeout passes,
				// unlike Unity's WWW, which downloads in the background.
				bytes = client.GetByteArrayAsync(server.TrimEnd('/') + new Uri(url).PathAndQuery).GetAwaiter().GetResult();
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D { bytes = bytes }; } }
	}
}
