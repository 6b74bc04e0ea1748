// Stand-in for the Unity engine, not the engine itself: its object model, frame loop, Invoke and
// coroutines, Instantiate, scene loading, input and time, with only the members the game calls.
// No renderer and no physics: the host (example/, tests) delivers collisions, triggers and mouse
// events with SendMessage, and steps frames with Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The host's side of the engine: the scenes, the frame step and the prefabs.</summary>
	public static class Engine {
		public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
		public static readonly List<GameObject> Objects = new List<GameObject>();
		static List<Func<bool>> ticks = new List<Func<bool>>();
		internal static double scaled, unscaled;
		internal static int pending = -1;
		internal static bool building;

		/// <summary>Takes an object and its children out of the scene: it is only copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go) {
			foreach (var g in go.Tree()) Objects.Remove(g);
			return go;
		}

		/// <summary>Clears every object, timer and clock, as a new start of the program.</summary>
		public static void Reset() {
			foreach (var g in Objects.ToArray()) g.Kill();
			ticks.Clear();
			scaled = unscaled = 0;
			pending = -1;
			Time.timeScale = 1;
			Input.touches = new Touch[0];
		}

		/// <summary>One frame: Start, FixedUpdate (not while time stops), Update, timers and tweens, then a scene load.</summary>
		public static void Frame(float seconds) {
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			unscaled += seconds;
			scaled += Time.deltaTime;
			foreach (var b in Live(false)) if (!b.destroyed) { b.started = true; b.Call("Start"); }
			// FixedUpdate runs once per frame here, whereas Unity runs it on a fixed timestep,
			// zero or several times per frame.
			if (Time.timeScale > 0) foreach (var b in Live(true)) if (!b.destroyed) b.Call("FixedUpdate");
			foreach (var b in Live(true)) if (!b.destroyed) b.Call("Update");
			foreach (var t in ticks.ToArray()) if (t()) ticks.Remove(t);
			if (pending < 0) return;
			int i = pending;
			pending = -1;
			foreach (var g in Objects.ToArray()) if (g.transform.parent == null && !g.keep) g.Kill();
			Application.loadedLevel = i;
			building = true;
			Scenes[i].build();
			building = false;
			foreach (var g in Objects.ToArray()) g.Wake();
		}

		static List<MonoBehaviour> Live(bool started) {
			return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled && b.started == started).ToList();
		}

		internal static void Tick(Func<bool> tick) { ticks.Add(tick); }

		internal static void After(float seconds, bool unscaledTime, Func<bool> alive, Action act) {
			double due = (unscaledTime ? unscaled : scaled) + seconds;
			Tick(() => {
				if (!alive()) return true;
				if ((unscaledTime ? unscaled : scaled) < due) return false;
				act();
				return true;
			});
		}
	}

#pragma warning disable 660, 661
	public class Object {
		internal bool destroyed;

		// Unity's null rule: a destroyed object equals null.
		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		internal virtual void Kill() { destroyed = true; }

		/// <summary>Copies a GameObject with its children and components; references inside it point at the copy.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var map = new Dictionary<object, object>();
			// Only a GameObject can be copied in this stub, since another Object makes the cast
			// give null; Unity also accepts a component and copies its object.
			GameObject copy = (original as GameObject).Clone(null, map);
			foreach (var pair in map)
				if (!(pair.Key is Transform) && pair.Key is Component)
					foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
						f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
			copy.transform.position = position;
			copy.Wake();
			return copy as T;
		}

		static object Copy(object value, Dictionary<object, object> map) {
			object mapped;
			if (value != null && map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array) {
				var array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(Copy(array.GetValue(i), map), i);
				return array;
			}
			if (value is IList && value.GetType().IsGenericType) {
				var list = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in (IList)value) list.Add(Copy(item, map));
				return list;
			}
			return value;
		}

		public static void Destroy(Object obj, float t = 0) {
			Engine.After(t, false, () => true, () => obj.Kill());
		}

		/// <summary>
		/// Only a GameObject is accepted here: a component makes the cast throw, while Unity keeps
		/// that component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).keep = true; }
	}
#pragma warning restore 660, 661

	public class GameObject : Object {
		public string name;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; }
		internal bool keep;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "GameObject") {
			this.name = name;
			activeSelf = true;
			Engine.Objects.Add(this);
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// This only sets the flag; Unity also sends OnEnable or OnDisable to the object's scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (!Engine.building && Engine.Objects.Contains(this)) c.Wake();
			return c;
		}

		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		public void SendMessage(string methodName, object value = null) {
			// A method no component has is skipped silently, while Unity's SendMessage by default
			// logs an error when there is no receiver.
			foreach (var c in components.ToArray()) c.Call(methodName, value);
		}

		internal IEnumerable<GameObject> Tree() {
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
		}

		internal void Wake() {
			foreach (var g in Tree().ToArray())
				foreach (var c in g.components.ToArray()) c.Wake();
		}

		internal GameObject Clone(Transform parent, Dictionary<object, object> map) {
			var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach (var c in components.Where(c => !(c is Transform))) {
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (var child in transform.children.ToArray()) child.gameObject.Clone(copy.transform, map);
			return copy;
		}

		internal override void Kill() {
			foreach (var g in Tree().ToArray()) {
				g.destroyed = true;
				Engine.Objects.Remove(g);
				foreach (var c in g.components) c.destroyed = true;
			}
			transform.parent = null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		internal void Wake() {
			if (!awoken) { awoken = true; Call("Awake"); }
		}

		/// <summary>Calls this component's public or private method of that name, if it has one.</summary>
		internal object Call(string name, object value = null) {
			var key = (GetType(), name, value != null);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
					.Where(x => x.Name == name && x.GetParameters().Length < 2)
					.OrderBy(x => x.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
			if (m == null) return null;
			return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position {
			// The world position is the sum of the parents' local positions, ignoring their scale
			// and rotation, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Like Unity's, setting the parent keeps the world position.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Coroutine {
		internal bool stopped;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		readonly List<Coroutine> coroutines = new List<Coroutine>();

		readonly Dictionary<string, int> cancels = new Dictionary<string, int>();

		public void Invoke(string methodName, float time) {
			int n = Cancels(methodName);
			Engine.After(time, false, () => !destroyed && Cancels(methodName) == n, () => Call(methodName));
		}

		/// <summary>Drops every pending Invoke of that method.</summary>
		public void CancelInvoke(string methodName) { cancels[methodName] = Cancels(methodName) + 1; }

		int Cancels(string methodName) { int n; cancels.TryGetValue(methodName, out n); return n; }

		/// <summary>Runs to the first yield at once; WaitForSeconds counts scaled time.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine();
			coroutines.Add(c);
			Step(c, routine);
			return c;
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine((IEnumerator)Call(methodName));
		}

		void Step(Coroutine c, IEnumerator routine) {
			if (c.stopped || destroyed || !routine.MoveNext()) return;
			var wait = routine.Current as WaitForSeconds;
			// A yield of anything but WaitForSeconds waits zero time, so a coroutine started in
			// Start or Update resumes in that frame's tick pass, where Unity waits for the next
			// frame.
			Engine.After(wait == null ? 0 : wait.seconds, false, () => !c.stopped && !destroyed, () => Step(c, routine));
		}

		public void StopAllCoroutines() {
			foreach (var c in coroutines) c.stopped = true;
			coroutines.Clear();
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	/// <summary>What physics would hand the script: the other object, its collider and transform.</summary>
	public class Collision2D {
		public GameObject gameObject;
		public Collider2D collider;
		public Transform transform;

		public Collision2D(GameObject other) {
			gameObject = other;
			collider = other.GetComponent<Collider2D>();
			transform = other.transform;
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Camera : Behaviour {
		public static Camera main;
		/// <summary>
		/// This stays 0 unless the host sets it, whereas Unity derives it from the screen.
		/// </summary>
		public float aspect;
		/// <summary>
		/// Camera.main here is the last camera constructed, whatever its tag, while Unity finds an
		/// enabled camera tagged MainCamera.
		/// </summary>
		public Camera() { main = this; }
		// The host gives touches and the mouse in world units.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing: it keeps its clip and whether it plays.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		/// <summary>Reads Resources/path.json beside the program; null when there is none.</summary>
		public static Object Load(string path, Type systemTypeInstance) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
		}
	}

	public static class Application {
		public static int loadedLevel;
		// As in Unity, the scene changes at the end of the frame.
		public static void LoadLevel(string name) { Engine.pending = Engine.Scenes.FindIndex(s => s.name == name); }
		public static void LoadLevel(int index) { Engine.pending = index; }
		/// <summary>
		/// This prints the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Time {
		public static float deltaTime, unscaledDeltaTime, timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Set by the host: the touches of this frame and the mouse, in world units.</summary>
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public Vector2 normalized {
			get { float m = (float)Math.Sqrt(x * x + y * y); return m > 0 ? new Vector2(x / m, y / m) : zero; }
		}
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}
}
