// Stand-in for the Unity engine (namespace UnityEngine): only the members that the scripts in src/ call,
// plus the frame loop, scenes and keys that the example needs to act as the host. It is not Unity:
// no renderer, no collision detection, no animation clips, no scene files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		bool active = true;
		readonly List<Component> components = new List<Component>();

		// Like Unity's, a GameObject takes the types of its components; a RectTransform among them is its transform.
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in types.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public void SetActive(bool value) { active = value; }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public IEnumerable<Component> GetComponents() { return components.ToList(); }

		// Calls the method, private or public, on each component that has it: animation events and contacts come this way.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in GetComponents())
			{
				MethodInfo m = Engine.Find(c.GetType(), methodName);
				if (m != null)
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		public override string ToString() { return name; }
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMax;
	}

	public class Camera : Behaviour
	{
		public float aspect = 16f / 9f;
		public float orthographicSize = 5f;
		public static Camera main
		{
			get { return Engine.objects.Where(o => o.activeSelf && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class SpriteRenderer : Component
	{
		public int sortingOrder;
	}

	// Remembers the state it was told to play; the host reads it to fire that clip's events.
	public class Animator : Behaviour
	{
		public string state;
		public void Play(string stateName) { state = stateName; }
	}

	public class AudioClip
	{
		public string name;
	}

	// Remembers what plays: no sound comes out.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		public bool isPaused;
		public void Play() { isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPaused = true; }
		public void UnPause() { isPaused = false; }
		public void PlayOneShot(AudioClip shot) { clip = shot; isPlaying = true; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Rotation about z, then x, then y, as Unity turns Euler angles (degrees).
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Math.PI / 360, hy = y * Math.PI / 360, hz = z * Math.PI / 360;
			double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
			return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (t == 0) return a;
			if (t == 1) return b;
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			double angle = Math.Acos(Math.Min(dot, 1)), s = Math.Sin(angle);
			double wa = s < 1e-6 ? 1 - t : Math.Sin((1 - t) * angle) / s, wb = s < 1e-6 ? t : Math.Sin(t * angle) / s;
			return new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		// The upper bound is excluded; when it is not above the lower one, the lower one comes back.
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		// Host: the key is down (or up) for the next frame only.
		public static void Press(KeyCode key) { down.Add(key); }
		public static void Release(KeyCode key) { up.Add(key); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}

	// Kept for the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void Save() { }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void LoadLevel(string name) { Engine.next = name; }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// The host's side of the engine: the scenes it registered, the objects of the loaded one, and the frame loop.
	public static class Engine
	{
		public const float step = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static string next;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		static IEnumerable<MonoBehaviour> Live(List<GameObject> list, bool started)
		{
			foreach (GameObject o in list)
				foreach (MonoBehaviour b in o.GetComponents().OfType<MonoBehaviour>())
					if (o.activeSelf && b.enabled && b.started == started)
						yield return b;
		}

		static void Call(IEnumerable<MonoBehaviour> behaviours, string name)
		{
			foreach (MonoBehaviour b in behaviours.ToList())
			{
				if (!b.gameObject.activeSelf || !b.enabled) continue;
				b.started = true;
				Find(b.GetType(), name)?.Invoke(b, null);
			}
		}

		// One frame: Start for what has not started, FixedUpdate and physics while time runs, Update; then a scene
		// that was asked for replaces this one, and the frame waits out its real-time step.
		public static void Frame()
		{
			DateTime end = DateTime.Now + TimeSpan.FromSeconds(step);
			Time.deltaTime = step * Time.timeScale;
			List<GameObject> list = objects.ToList();
			Call(Live(list, false), "Start");
			if (Time.timeScale > 0)
			{
				Call(Live(list, true), "FixedUpdate");
				foreach (GameObject o in list.Where(o => o.activeSelf))
				{
					Rigidbody body = o.GetComponent<Rigidbody>();
					if (body == null) continue;
					if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
					o.transform.position = o.transform.position + body.velocity * Time.deltaTime;
				}
			}
			Call(Live(list, true), "Update");
			Input.EndFrame();
			if (next != null)
			{
				objects.Clear();
				Application.loadedLevelName = next;
				next = null;
				scenes[Application.loadedLevelName]();
			}
			TimeSpan wait = end - DateTime.Now;
			if (wait > TimeSpan.Zero) Thread.Sleep(wait);
		}
	}
}
