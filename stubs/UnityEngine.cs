// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts, example/
// and the tests call. It runs the objects of one scene at a time in plain .NET: components and their
// messages, frames with Invoke and coroutines on scaled time, scene loads through a builder that the
// host registers, PlayerPrefs in memory, and a few physics, input, render and audio values. It
// renders and plays nothing: what a player would see or hear is written as a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side of the stand-in: the running scene, the frame step and the written lines.</summary>
	public static class Engine
	{
		/// <summary>Builds scene n from scratch and returns its name; registered by the host.</summary>
		public static Func<int, string> SceneBuilder;
		/// <summary>Every line written by Debug.Log and the stand-ins, in order.</summary>
		public static readonly List<string> Output = new List<string>();
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Timer> timers = new List<Timer>();
		internal static int? pendingLevel;

		class Timer { public MonoBehaviour owner; public float due; public MethodInfo method; public IEnumerator routine; }

		public static void Write(string line)
		{
			Output.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>A fresh start: no objects, no saved data, time and every stand-in as at launch.</summary>
		public static void Reset()
		{
			foreach (var go in Objects.ToArray()) Object.Destroy(go);
			timers.Clear();
			Output.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0; Time.timeScale = 1; AudioListener.volume = 1;
			Application.loadedLevel = 0; Application.loadedLevelName = ""; pendingLevel = null;
			Input.Clear();
			RenderSettings.skybox = null; RenderSettings.ambientIntensity = 1;
			Advertisements.Advertisement.Reset();
			Purchasing.UnityPurchasing.Reset();
			AdmobAd.Reset();
			RCC_Settings.Instance = new RCC_Settings();
			RCC_Camera.IsPause = false;
		}

		/// <summary>One frame: Start where due, FixedUpdate, Update, due Invokes and coroutines, then a requested
		/// scene load. True when it loaded a scene, whose Start comes with the next frame. A load that the host
		/// asked for between frames is done first, as at the end of the frame in which its button was pressed.</summary>
		public static bool Step(float seconds = 0.02f)
		{
			if (pendingLevel is int asked) Load(asked);
			Time.time += seconds * Time.timeScale;
			foreach (var b in Running())
				if (!b.started) { b.started = true; b.Call("Start"); }
			foreach (var b in Running()) b.Call("FixedUpdate");
			foreach (var b in Running()) b.Call("Update");
			foreach (var t in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToArray())
			{
				if (!timers.Remove(t)) continue;
				if (t.routine != null) Resume(t.owner, t.routine);
				else Guard(() => t.method.Invoke(t.owner, null));
			}
			Input.Clear();
			if (pendingLevel is not int n) return false;
			Load(n);
			return true;
		}

		static List<MonoBehaviour> Running() =>
			Objects.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

		static void Load(int n)
		{
			pendingLevel = null;
			foreach (var go in Objects.Where(go => !go.kept).ToArray()) Object.Destroy(go);
			Application.loadedLevel = n;
			Application.loadedLevelName = SceneBuilder(n);
		}

		internal static void Schedule(MonoBehaviour owner, float delay, MethodInfo method, IEnumerator routine) =>
			timers.Add(new Timer { owner = owner, due = Time.time + delay, method = method, routine = routine });

		internal static void Drop(MonoBehaviour owner) => timers.RemoveAll(t => t.owner == (object)owner);

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			bool more = false;
			Guard(() => more = routine.MoveNext());
			if (more) Schedule(owner, routine.Current is WaitForSeconds w ? w.seconds : 0, null, routine);
		}

		/// <summary>A script's exception is logged, as Unity does, and the frame goes on.</summary>
		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException { InnerException: { } inner }) e = inner;
				Write(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => !IsNull(o);
		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o is null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			var go = (GameObject)obj;
			if (go.activeSelf) foreach (var comp in go.components.ToArray()) go.SetComponentActive(comp, false);
			foreach (var comp in go.components) { comp.destroyed = true; if (comp is MonoBehaviour b) Engine.Drop(b); }
			go.destroyed = true;
			Engine.Objects.Remove(go);
		}

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

		public static T[] FindObjectsOfType<T>() =>
			Engine.Objects.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed;
		public GameObject gameObject => this;
		public Transform transform => GetComponent<Transform>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.Objects.Add(this);
			AddComponent<Transform>();
		}

		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(go => go.activeSelf && go.name == name);

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(need.type.IsInstanceOfType)) AddComponent(need.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			(c as MonoBehaviour)?.Call("Awake");
			if (activeSelf && !destroyed) SetComponentActive(c, true);
			return c;
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf || destroyed) return;
			activeSelf = value;
			foreach (var c in components.ToArray()) SetComponentActive(c, value);
		}

		internal void SetComponentActive(Component c, bool on)
		{
			if (c is ParticleSystem p && on) p.enabledAt = Time.time;
			(c as MonoBehaviour)?.Call(on ? "OnEnable" : "OnDisable");
		}

		/// <summary>Calls the named method, private ones too, on each script of this object.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) =>
			Engine.Schedule(this, time, GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), null);

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		internal void Call(string method, params object[] args)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters().Length == args.Length && !destroyed) Engine.Guard(() => m.Invoke(this, args));
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static float Distance(Vector3 a, Vector3 b) =>
			(float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 eulerAngles;
		public void Rotate(float x, float y, float z) => eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
	}

	public class Collider : Component { }

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Object.FindObjectsOfType<Collider>().Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
		public static void Save() { }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Write(message?.ToString() ?? "Null");
	}

	public static class Time
	{
		public static float time, timeScale = 1;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		public static void OpenURL(string url) => Engine.Write("OpenURL " + url);
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host holds for the current frame; cleared after each step.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKey(string name) => held.Any(k => k.ToString().Equals(name, StringComparison.OrdinalIgnoreCase));
		internal static void Clear() { touches = new Touch[0]; held.Clear(); }
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		public static Shader Find(string name) => found.TryGetValue(name, out var s) ? s : found[name] = new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		/// <summary>This renderer's own materials, set by the scene.</summary>
		public Material[] materials = new Material[0];
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static float ambientIntensity = 1;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public void Play() => Engine.Write("AudioSource " + name + " plays " + (clip ? clip.name : "nothing"));
	}

	public class ParticleSystem : Component
	{
		/// <summary>How long the particles live after the object is enabled; set by the scene.</summary>
		public float duration;
		internal float enabledAt;
		public bool IsAlive(bool withChildren) => Time.time - enabledAt < duration;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Button : Component { }
}
