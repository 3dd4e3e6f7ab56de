// Stand-in for the Unity 4 engine: the members that the code calls, and a small frame loop (Engine).
// It renders nothing and detects no contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		static bool Gone(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == (object)b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static Object Instantiate(Object original) {
			Dictionary<object, object> copies = new Dictionary<object, object>();
			GameObject copy = Copy((GameObject)original, copies);
			foreach (Component c in copies.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(c);
						if (value != null && copies.TryGetValue(value, out object inner)) {
							f.SetValue(c, inner);
						}
					}
				}
			}
			foreach (MonoBehaviour b in copies.Values.OfType<MonoBehaviour>()) {
				Engine.Call(b, "Awake");
			}
			return copy;
		}
		static GameObject Copy(GameObject original, Dictionary<object, object> copies) {
			// The copy keeps the original's name here, whereas Unity appends "(Clone)" to the name
			// of an instantiated object.
			GameObject copy = (GameObject)original.MemberwiseClone();
			copies[original] = copy;
			copy.components = original.components.Select(c => {
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copies[c] = k;
				return k;
			}).ToList();
			copy.transform.parentTransform = null;
			copy.transform.children = new List<Transform>();
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copies).transform.parent = copy.transform;
			}
			Engine.scene.Add(copy);
			return copy;
		}
		/// <summary>
		/// The object is marked destroyed and detached at once in this stub. Unity only flags it
		/// and destroys it after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) {
			obj.destroyed = true;
			if (obj is Component c) {
				c.gameObject.components.Remove(c);
			} else if (obj is GameObject g) {
				g.transform.parent = null;
				Engine.Leave(g, true);
			}
		}
		public static void Destroy(Object obj, float t) => Engine.doomed.Add((obj, Time.time + t));
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}
		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
		/// components.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		/// <summary>
		/// A component without the method is silently skipped in this stub, whereas Unity's default
		/// SendMessage logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray()) {
				Engine.Call(c, methodName, value);
			}
		}
		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Camera camera => GetComponent<Camera>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Engine.Start(routine);
	}

	/// <summary>No rotation: world position = parent's position + parent's world scale × localPosition.</summary>
	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set {
				if (parent == null) {
					localPosition = value;
				} else {
					Vector3 scale = parent.lossyScale, offset = value - parent.position;
					localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
				}
			}
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public class Collider : Component { }

	public class Camera : Component {
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize = 5f;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			float pixels = Screen.height / (2f * orthographicSize);
			return new Vector3(Screen.width / 2f + (p.x - c.x) * pixels, Screen.height / 2f + (p.y - c.y) * pixels, p.z - c.z);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;

		/// <summary>
		/// Does nothing in this stub, while Unity starts playing the clip. Only the assigned clip
		/// remains as a trace.
		/// </summary>
		public void Play() { }
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 normalized {
			get {
				float length = (float)Math.Sqrt(x * x + y * y + z * z);
				return length > 0f ? this * (1f / length) : zero;
			}
		}
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		public static bool operator !=(Rect a, Rect b) => !(a == b);
		public override string ToString() => string.Format("({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, width, height);
	}

	public static class Screen {
		/// <summary>
		/// Plain settable fields here; in Unity these are read-only properties that report the
		/// current resolution.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1f;
	}

	public static class Resources {
		public static Object Load(string path) => Engine.prefabs.GetValueOrDefault(path);
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory only and not cleared by NewScene. Unity stores PlayerPrefs on disk.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) => values.GetValueOrDefault(key, defaultValue);
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class Random {
		internal static System.Random source;

		public static int Range(int min, int max) => source.Next(min, max);
		public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menu) { }
	}

	public class ExecuteInEditMode : Attribute { }

	public static class Engine {
		class Routine {
			public IEnumerator steps;
			public int frame;
			public float wakeAt;
		}

		internal static List<GameObject> scene = new List<GameObject>();
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static List<Routine> routines = new List<Routine>();
		static int frame;

		public static void NewScene() {
			scene.Clear();
			prefabs.Clear();
			doomed.Clear();
			routines.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
			Random.source = new System.Random(1);
		}
		/// <summary>Registers a prefab under a Resources path; it leaves the scene.</summary>
		public static GameObject Prefab(string path, GameObject prefab) {
			prefabs[path] = prefab;
			Leave(prefab, false);
			return prefab;
		}
		internal static void Leave(GameObject g, bool destroy) {
			scene.Remove(g);
			foreach (Component c in g.components) {
				c.destroyed |= destroy;
			}
			g.destroyed |= destroy;
			foreach (Transform child in g.transform.children) {
				Leave(child.gameObject, destroy);
			}
		}
		/// <summary>As the engine sends OnApplicationPause to every object.</summary>
		public static void Broadcast(string message, object value) {
			foreach (GameObject g in scene.ToArray()) {
				g.SendMessage(message, value);
			}
		}
		internal static void Call(object target, string method, params object[] args) {
			MethodInfo m = target is MonoBehaviour ? target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
		internal static void Start(IEnumerator steps) {
			Routine r = new Routine { steps = steps };
			routines.Add(r);
			Step(r);
		}
		static void Step(Routine r) {
			if (r.steps.MoveNext() == false) {
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			r.wakeAt = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0f);
		}
		/// <summary>Plays one frame: Start, Update, LateUpdate, coroutines, rigidbodies, timed Destroys.</summary>
		public static void Frame(float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<GameObject> live = scene.Where(g => g.activeInHierarchy).ToList();
			List<MonoBehaviour> behaviours = live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => b.started == false)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (string step in new[] { "Update", "LateUpdate" }) {
				foreach (MonoBehaviour b in behaviours.Where(b => b.destroyed == false)) {
					Call(b, step);
				}
			}
			foreach (Routine r in routines.ToArray().Where(r => r.frame < frame && Time.time >= r.wakeAt)) {
				Step(r);
			}
			// Bodies move once per frame, after Update and coroutines, with one plain step each.
			// Unity's physics runs on its own fixed timestep.
			foreach (Rigidbody body in live.Select(g => g.rigidbody).Where(b => b != null)) {
				if (body.useGravity == true) {
					body.velocity.y -= 9.81f * Time.deltaTime;
				}
				body.transform.position += body.velocity * Time.deltaTime;
			}
			foreach (var d in doomed.ToArray().Where(d => Time.time >= d.at)) {
				doomed.Remove(d);
				if (d.obj != null) {
					Object.Destroy(d.obj);
				}
			}
		}
	}
}
