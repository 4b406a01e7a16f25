// A plain stand-in for the part of the Unity engine that the game's scripts call; it is not the
// engine. PlayerLoop lets game time pass in fixed steps and sends the scripts their messages by
// name. A template (prefab) is an object under an inactive parent. Physics is a reach test between
// colliders, and each thing a player would see is one line on standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copies = new Dictionary<Object, Object>();
			GameObject clone = Copy(original, copies);
			// References inside the copied hierarchy point at the copies, others stay.
			foreach (Object copy in copies.Values)
				for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(copy, Map(field.GetValue(copy), copies));
			clone.name = original.name + "(Clone)";
			clone.transform.parent = null;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Debug.Log("made " + clone.name + " at " + position);
			foreach (MonoBehaviour script in copies.Values.OfType<MonoBehaviour>())
				if (script.gameObject.activeInHierarchy)
					script.Call("Awake");
			return clone;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
		{
			var clone = (GameObject)original.MemberwiseClone();
			copies[original] = clone;
			PlayerLoop.objects.Add(clone);
			foreach (Component component in original.components)
				copies[component] = (Component)component.MemberwiseClone();
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copies);
			return clone;
		}

		static object Map(object value, Dictionary<Object, Object> copies)
		{
			if (value is Object original)
				return copies.TryGetValue(original, out Object copy) ? copy : original;
			if (value is not IList list)
				return value;
			IList mapped = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType(), list);
			for (int i = 0; i < mapped.Count; i++)
				mapped[i] = Map(mapped[i], copies);
			return mapped;
		}

		// Removes at the end of the step, or after the given seconds of game time.
		public static void Destroy(GameObject obj, float t = 0f)
		{
			// Unity's Destroy accepts any Object, components included; this stub takes only a
			// GameObject and removes it through a PlayerLoop timer.
			PlayerLoop.timers.Add(new Timer { owner = obj, due = Time.time + t, act = () => PlayerLoop.Remove(obj) });
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return PlayerLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();
		internal bool removed;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf != value)
				Debug.Log(name + (value ? " shown" : " hidden"));
			activeSelf = value;
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// A name with slashes is matched here as one whole name, whereas Unity reads it as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		// A typed value is read as the type of the method's parameter, as a scene's event passes it.
		public void SendMessage(string methodName, object value = null)
		{
			// Unity hands the value over as it is and does not turn text into the parameter's
			// type; here Call converts a string with Convert.ChangeType.
			if (!Receive(methodName, value))
				Debug.Log(name + " has no " + methodName);
		}

		internal bool Receive(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
				received |= script.Call(methodName, value);
			return received;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			// Unlike Unity, the parent's rotation and scale play no part: a world position is just
			// the sum of local offsets up the parent chain.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 forward
		{
			get
			{
				double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180;
				return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
			}
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 at = position;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
				position = at;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.timers.Add(new Timer { owner = gameObject, script = this, method = methodName, due = Time.time + time, rate = repeatRate, act = () => Call(methodName) });
		}

		public void CancelInvoke(string methodName) => PlayerLoop.timers.RemoveAll(t => t.script == this && t.method == methodName);

		public static void print(object message) => Debug.Log(message);

		// Calls this script's method of that name, private ones too; false when it has none.
		internal bool Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return false;
			ParameterInfo[] parameters = method.GetParameters();
			if (!gameObject.removed)
				method.Invoke(this, parameters.Length == 0 ? null : new[] { value is string text ? Convert.ChangeType(text, parameters[0].ParameterType, CultureInfo.InvariantCulture) : value });
			return true;
		}
	}

	public class Collider : Component
	{
		/// <summary>
		/// Unity's Collider has no radius; here every collider is a sphere of this radius, tested
		/// in PlayerLoop.Contacts.
		/// </summary>
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		// Mass 1: the force acts for one fixed step.
		public void AddForce(Vector3 force)
		{
			if (!isKinematic)
				velocity += force * Time.fixedDeltaTime;
		}
	}

	public class Camera : Component
	{
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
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
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
	}

	// Holds its Euler angles in degrees; nothing here needs more of a rotation.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public static class Time
	{
		static float scale = 1;
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 1f / 3f;
		/// <summary>
		/// In Unity, deltaTime inside Update is the real frame time; here each frame lasts exactly
		/// one fixed step times timeScale, so at timeScale 0 it is 0.
		/// </summary>
		public static float deltaTime => fixedDeltaTime * scale;

		public static float timeScale
		{
			get => scale;
			set
			{
				scale = value;
				Debug.Log("time scale " + value.ToString(CultureInfo.InvariantCulture));
			}
		}
	}

	public static class AudioListener
	{
		static float level = 1;

		public static float volume
		{
			get => level;
			set
			{
				level = value;
				Debug.Log("volume " + value.ToString(CultureInfo.InvariantCulture));
			}
		}
	}

	// Kept for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static int GetInt(string key) => prefs.GetValueOrDefault(key) as int? ?? 0;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? string.Empty;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		// A desktop player; only a test's own call sets another.
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			// Unity logs during a scene load too; this stub stays silent while SceneManager builds
			// a scene.
			if (!SceneManager.loading)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] {1}", Time.time, message));
		}
	}

	class Timer
	{
		public GameObject owner;
		public MonoBehaviour script;
		public string method;
		public float due, rate;
		public Action act;
	}

	// The engine's loop: each step moves the bodies, reports contacts, runs Start and Update, then
	// what is due in game time (Invoke, InvokeRepeating, Destroy). At time scale 0 no game time passes.
	public static class PlayerLoop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++)
				Step();
		}

		public static void Step()
		{
			Time.time += Time.deltaTime;
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.isKinematic)
					body.velocity = Vector3.zero;
				else
					body.transform.position += body.velocity * Time.deltaTime;
			}
			Contacts();
			foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (!script.started)
				{
					script.started = true;
					script.Call("Start");
				}
				script.Call("Update");
			}
			for (Timer timer; (timer = timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).FirstOrDefault()) != null;)
			{
				if (timer.rate > 0)
					timer.due += timer.rate;
				else
					timers.Remove(timer);
				timer.act();
			}
		}

		// Two colliders within reach, one of them with a Rigidbody, each get OnTriggerEnter once.
		static void Contacts()
		{
			Collider[] colliders = Object.FindObjectsOfType<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Unity also needs one collider of the pair marked as a trigger; here any pair
					// within reach counts.
					if ((a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || (a.transform.position - b.transform.position).magnitude > a.radius + b.radius)
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					a.gameObject.Receive("OnTriggerEnter", b);
					b.gameObject.Receive("OnTriggerEnter", a);
				}
			touching = now;
		}

		internal static void Remove(GameObject obj)
		{
			if (obj.removed)
				return;
			Debug.Log("removed " + obj.name);
			Forget(obj);
			obj.transform.parent?.children.Remove(obj.transform);
		}

		static void Forget(GameObject obj)
		{
			obj.removed = true;
			objects.Remove(obj);
			timers.RemoveAll(t => t.owner == obj);
			foreach (Transform child in obj.transform.children)
				Forget(child.gameObject);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// Whatever builds the scenes (the example) gets each name that is loaded.
		public static Action<string> builder;
		internal static bool loading;
		static Scene active;

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string sceneName)
		{
			// Unity completes LoadScene in the next frame; here the old objects are dropped, the
			// new scene is built and Awake runs, all before the call returns.
			foreach (GameObject g in PlayerLoop.objects)
				g.removed = true;
			PlayerLoop.objects.Clear();
			PlayerLoop.timers.Clear();
			active.name = sceneName;
			Debug.Log("scene " + sceneName);
			loading = true;
			builder?.Invoke(sceneName);
			loading = false;
			foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
				script.Call("Awake");
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		string shown = string.Empty;

		public string text
		{
			get => shown;
			set
			{
				shown = value;
				Debug.Log(gameObject.name + " reads " + value);
			}
		}
	}

	public class Image : Component
	{
		public float fillAmount = 1;
	}
}
