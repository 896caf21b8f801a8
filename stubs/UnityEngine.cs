// Stand-in for the Unity engine, which is not rebuilt here: only the members that src/ calls,
// plus Host, through which the program that plays the scenes registers them and steps frames.
// No rendering, physics or sound: objects, messages, time, scene loads and prefs kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine: the scenes' builders by name, and the frame loop.
	/// </summary>
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(double due, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();
		internal static List<string> scenes = new List<string>();
		internal static string pending;
		internal static double time;
		internal static bool loading;
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();

		public static void AddScene(string name, Action build)
		{
			scenes.Add(name);
			builders[name] = build;
		}

		/// <summary>
		/// Plays that many frames of that many seconds each: Start, Update, due Invokes, then a
		/// pending scene load.
		/// </summary>
		public static void Step(float seconds, int frames = 1)
		{
			for (int f = 0; f < frames; f++)
			{
				Time.deltaTime = seconds * Time.timeScale;
				time += Time.deltaTime;
				foreach (var b in Running().Where(b => !b.started))
				{
					b.started = true;
					b.Call("Start");
				}
				foreach (var b in Running().Where(b => b.started))
				{
					b.Call("Update");
				}
				while (invokes.Any(i => i.due <= time + 1e-4))
				{
					var due = invokes.Where(i => i.due <= time + 1e-4).MinBy(i => i.due);
					invokes.Remove(due);
					due.target.Call(due.method);
				}
				if (pending != null)
				{
					Load();
				}
			}
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList().Where(b => b.enabled && b.gameObject.activeInHierarchy);
		}

		static void Load()
		{
			Application.loadedLevelName = pending;
			pending = null;
			objects.Clear();
			invokes.Clear();
			loading = true;
			// A name without a builder yields an empty scene here and still becomes
			// loadedLevelName; Unity does not load a scene missing from the build.
			if (builders.TryGetValue(Application.loadedLevelName, out var build))
			{
				build();
			}
			loading = false;
			foreach (var o in objects.ToList())
			{
				o.Wake();
			}
		}
	}

	public class Object
	{
		public string name;

		public static T FindObjectOfType<T>() where T : Object
		{
			return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only Awake can follow here; Unity also calls OnEnable and OnDisable.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			Wake();
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			Wake();
			return component;
		}

		/// <summary>
		/// Only an exact name matches here; Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		/// <summary>
		/// Calls the named method, private ones too, on every MonoBehaviour of this object.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			// A missing method is skipped silently here, while Unity's SendMessage logs an error
			// when no script receives it.
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
			{
				b.Call(methodName, value);
			}
		}

		/// <summary>
		/// Awake, once, for each behaviour that is on in the hierarchy, outside a scene's build.
		/// </summary>
		internal void Wake()
		{
			if (Host.loading || !activeInHierarchy)
			{
				return;
			}
			foreach (var b in components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
			{
				b.awake = true;
				b.Call("Awake");
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.Wake();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public void Invoke(string methodName, float time) => Host.invokes.Add((Host.time + time, this, methodName));

		public static void print(object message) => Debug.Log(message);

		internal void Call(string method, object value = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// Position is a plain field here, so moving or turning a parent does not move its
		/// children, unlike Unity's transforms.
		/// </summary>
		public Vector3 position, localEulerAngles;
		List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform value)
		{
			parent?.children.Remove(this);
			parent = value;
			value?.children.Add(this);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity, angularVelocity;

		/// <summary>
		/// The move is immediate here; Unity applies MovePosition at the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) => transform.position = position;
		public void MoveRotation(Quaternion rotation) => transform.localEulerAngles = rotation.eulerAngles;
	}

	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true once set here; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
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

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
	}

	/// <summary>
	/// Keeps the Euler angles it was made from; nothing here turns them.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime;
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static int loadedLevel => Host.scenes.IndexOf(loadedLevelName);

		/// <summary>
		/// Opens that scene at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) => Host.pending = name;
		public static void LoadLevel(int index) => LoadLevel(Host.scenes[index]);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		float fill;

		public float fillAmount
		{
			get => fill;
			set => fill = Math.Clamp(value, 0, 1);
		}
	}

	public class Button : Behaviour
	{
	}
}
