// Stand-in for the UnityEngine engine, written from the game's calls: scene objects and components,
// messages found by name, coroutines, a fixed-step frame loop with 2D triggers, scenes and prefabs
// registered by name, preferences kept in memory, pointer input set by the host, and Social.
// It draws nothing: sprites, texts and sounds are plain values, sounds and urls are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Unlike Unity, which keeps the original's active state and applies the rotation, this
		/// stub always makes the clone active and ignores the rotation.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject go = ((GameObject) original).Clone (null);
			go.active = true;
			go.name = original.name + "(Clone)";
			go.transform.position = position;
			return go;
		}

		/// <summary>
		/// Only game objects can be destroyed here, since a component fails the cast, whereas Unity
		/// removes just that component.
		/// </summary>
		public static void Destroy (Object obj, float t = 0) {
			Engine.destroys.Add (((GameObject) obj, Time.time + t));
		}

		public static T FindObjectOfType<T> () where T : class {
			return Engine.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool active = true, inScene = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy { get { return active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// This stub sends no Awake or OnEnable, unlike Unity, which calls Awake at once on an
		/// active object; scripts first hear Start in a later Frame.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value) {
			active = value;
			if (!value)
				Engine.coroutines.RemoveAll (c => !c.owner.gameObject.activeInHierarchy);
		}

		/// <summary>Calls the method of that name on each script of this object (the host's taps and buttons).</summary>
		public void SendMessage (string method) {
			// A method that none of the scripts has is skipped silently, whereas Unity's
			// SendMessage logs an error by default.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ())
				Engine.Send (b, method);
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		internal GameObject Clone (Transform parent) {
			GameObject go = new GameObject (name) { active = active };
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			go.transform.up = transform.up;
			foreach (Component c in components) {
				// Components are copied field by field, so a list field stays shared by the prefab
				// and its copies; Unity's Instantiate gives each copy its own.
				Component copy = (Component) c.MemberwiseCopy ();
				copy.gameObject = go;
				copy.started = false;
				go.components.Add (copy);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone (go.transform);
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public bool enabled = true;
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		internal object MemberwiseCopy () {
			return MemberwiseClone ();
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition, up = Vector3.up, localScale = Vector3.one;

		public Vector3 position {
			// Only the parent's position is added; unlike Unity, this stub ignores the parent's
			// rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = world;
			}
		}

		public Transform FindChild (string name) {
			return children.Find (c => c.gameObject.name == name);
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine (IEnumerator routine) {
			// A yielded nested coroutine counts only as one frame's wait here, whereas Unity waits
			// for it to finish.
			new Coroutine { owner = this, routine = routine }.Step ();
		}
	}

	public class ScriptableObject : Object {
	}

	class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float due;

		internal void Step () {
			if (!routine.MoveNext ())
				return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			due = Time.time + Math.Max (wait == null ? 0 : wait.seconds, Engine.STEP / 2);
			Engine.coroutines.Add (this);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>The host's side of the engine: the frame loop and the registered scenes.</summary>
	public static class Engine {
		public const float STEP = 0.02f;
		internal static int frame, loadedLevel = -1, pendingLevel = -1;
		/// <summary>How many scene loads have happened.</summary>
		public static int loads;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<(GameObject go, float due)> destroys = new List<(GameObject, float)> ();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		public static List<(string name, Action build)> scenes = new List<(string, Action)> ();

		public static IEnumerable<GameObject> ActiveObjects { get { return objects.Where (o => o.activeInHierarchy); } }

		/// <summary>One frame: time, FixedUpdate, physics, pending Starts, Update, coroutines, destroys, scene load.</summary>
		public static void Frame () {
			// Runs exactly one FixedUpdate per frame at a fixed 0.02 s, whereas Unity may run
			// several or none in a frame.
			frame++;
			foreach (MonoBehaviour b in Behaviours ())
				if (b.started && Live (b))
					Send (b, "FixedUpdate");
			Physics ();
			foreach (MonoBehaviour b in Behaviours ())
				if (!b.started && Live (b)) {
					b.started = true;
					Send (b, "Start");
				}
			foreach (MonoBehaviour b in Behaviours ())
				if (b.started && Live (b))
					Send (b, "Update");
			foreach (Coroutine c in coroutines.Where (c => c.due <= Time.time + STEP / 4).ToArray ()) {
				coroutines.Remove (c);
				if (Live (c.owner))
					c.Step ();
			}
			foreach (var d in destroys.Where (d => d.due <= Time.time + STEP / 4).ToArray ()) {
				destroys.Remove (d);
				d.go.transform.parent = null;
				Remove (d.go);
			}
			if (pendingLevel >= 0) {
				foreach (GameObject o in objects)
					o.inScene = false;
				objects.Clear ();
				coroutines.Clear ();
				destroys.Clear ();
				touching.Clear ();
				loadedLevel = pendingLevel;
				loads++;
				pendingLevel = -1;
				scenes [loadedLevel].build ();
			}
		}

		public static void Run (float seconds) {
			for (int i = 0; i < Math.Round (seconds / STEP); i++)
				Frame ();
		}

		internal static void Remove (GameObject go) {
			go.inScene = false;
			objects.Remove (go);
			foreach (Transform child in go.transform.children)
				Remove (child.gameObject);
		}

		static MonoBehaviour[] Behaviours () {
			return ActiveObjects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToArray ();
		}

		static bool Live (Component c) {
			return c.enabled && c.gameObject.activeInHierarchy;
		}

		internal static void Send (MonoBehaviour b, string name, params object[] args) {
			if (!Live (b))
				return;
			if (!methods.TryGetValue ((b.GetType (), name), out MethodInfo m)) {
				for (Type t = b.GetType (); m == null && t != null; t = t.BaseType)
					m = t.GetMethod (name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				methods [(b.GetType (), name)] = m;
			}
			try {
				m?.Invoke (b, args);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
		}

		static bool Moving (Collider2D c) {
			Rigidbody2D body = c.GetComponent<Rigidbody2D> ();
			return body != null && !body.isKinematic;
		}

		static void Physics () {
			GameObject[] live = ActiveObjects.ToArray ();
			foreach (GameObject o in live) {
				Rigidbody2D body = o.GetComponent<Rigidbody2D> ();
				if (body != null && !body.isKinematic) {
					body.velocity.y -= 9.81f * body.gravityScale * STEP;
					o.transform.position += (Vector3) (body.velocity * STEP);
				}
			}
			Collider2D[] colliders = live.SelectMany (o => o.components.OfType<Collider2D> ()).Where (c => c.enabled).ToArray ();
			var now = new HashSet<(Collider2D, Collider2D)> ();
			var entered = new List<(Collider2D, Collider2D)> ();
			foreach (Collider2D a in colliders.Where (Moving))
				foreach (Collider2D b in colliders)
					if (a != b && (a.isTrigger || b.isTrigger) && a.Overlaps (b)) {
						var pair = a.GetHashCode () < b.GetHashCode () ? (a, b) : (b, a);
						if (now.Add (pair) && !touching.Contains (pair))
							entered.Add (pair);
					}
			touching = now;
			foreach (var (a, b) in entered) {
				foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour> ().ToArray ())
					Send (s, "OnTriggerEnter2D", b);
				foreach (MonoBehaviour s in b.gameObject.components.OfType<MonoBehaviour> ().ToArray ())
					Send (s, "OnTriggerEnter2D", a);
			}
		}
	}

	public static class Application {
		public static int loadedLevel { get { return Engine.loadedLevel; } }

		public static void LoadLevel (string name) {
			// A name that is not registered gives index -1, which leaves no load pending, so
			// nothing happens; Unity logs an error instead.
			LoadLevel (Engine.scenes.FindIndex (s => s.name == name));
		}

		public static void LoadLevel (int index) {
			Engine.pendingLevel = index;
		}

		public static void LoadLevelAsync (string name) {
			LoadLevel (name);
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("open url: " + url);
		}
	}

	public static class Resources {
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

		/// <summary>Keeps the object out of the scene as the prefab of that name (the host's part).</summary>
		public static void Register (GameObject prefab) {
			Engine.Remove (prefab);
			prefabs [prefab.name] = prefab;
		}

		public static Object Load (string name) {
			return prefabs.TryGetValue (name, out GameObject prefab) ? prefab : null;
		}

		public static T Load<T> (string name) where T : Object {
			return Load (name) as T;
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values are kept in memory only and last until the process ends, while Unity stores them
		/// on the device.
		/// </summary>
		public static SortedDictionary<string, object> all = new SortedDictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) {
			return all.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt (string key, int value) {
			all [key] = value;
		}

		public static string GetString (string key, string defaultValue = "") {
			return all.TryGetValue (key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetString (string key, string value) {
			all [key] = value;
		}

		public static void DeleteAll () {
			all.Clear ();
		}
	}

	public static class Input {
		/// <summary>Set by the host for each frame, in world units.</summary>
		public static Vector3 mousePosition;
		public static bool held, released;

		public static bool GetMouseButton (int button) {
			// The button number is ignored, so any button reads as the one the host sets.
			return held;
		}

		public static bool GetMouseButtonUp (int button) {
			return released;
		}
	}

	public class Camera {
		public static Camera main = new Camera ();

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			// Returns its argument, so positions are already in world units; Unity converts screen
			// pixels through the camera.
			return p;
		}
	}

	public static class Time {
		public static float time { get { return Engine.frame * Engine.STEP; } }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.Error.WriteLine (message);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static void InitState (int seed) {
			random = new System.Random (seed);
		}

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}

		public static float Range (float min, float max) {
			return min + (float) random.NextDouble () * (max - min);
		}
	}

	public static class Mathf {
		public static float Abs (float f) {
			return Math.Abs (f);
		}

		public static int RoundToInt (float f) {
			return (int) Math.Round (f);
		}

		public static float Clamp (float f, float min, float max) {
			return Math.Max (min, Math.Min (max, f));
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 up { get { return new Vector2 (0, 1); } }
		public float magnitude { get { return (float) Math.Sqrt (x * x + y * y); } }
		public Vector2 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; } }

		public void Normalize () {
			this = normalized;
		}

		public static float Angle (Vector2 from, Vector2 to) {
			Vector2 a = from.normalized, b = to.normalized;
			return (float) (Math.Acos (Mathf.Clamp (a.x * b.x + a.y * b.y, -1, 1)) * 180 / Math.PI);
		}

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float f) { return new Vector2 (a.x * f, a.y * f); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color (0, 0, 0); } }
		public static Color white { get { return new Color (1, 1, 1); } }
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c) { return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	/// <summary>A blank placeholder: only its name.</summary>
	public class Sprite : Object {
		public Sprite (string name) { this.name = name; }
	}

	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color;
	}

	public class Animator : Component {
		public Dictionary<string, object> values = new Dictionary<string, object> ();

		public void SetBool (string name, bool value) { values [name] = value; }
		public void SetTrigger (string name) { values [name] = true; }
	}

	public class ParticleSystem : Component {
		public bool played;

		public void Play () { played = true; }
	}

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("sound " + clip.name);
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;

		public void AddForce (Vector2 force) {
			velocity += force * Engine.STEP;
		}
	}

	public class Collider2D : Component {
		public bool isTrigger;

		internal bool Overlaps (Collider2D other) {
			// Collider sizes ignore the transform's scale and rotation here, unlike Unity.
			if (other is BoxCollider2D && !(this is BoxCollider2D))
				return other.Overlaps (this);
			Vector2 d = other.transform.position - transform.position;
			BoxCollider2D box = this as BoxCollider2D;
			if (box == null)
				return d.magnitude < ((CircleCollider2D) this).radius + ((CircleCollider2D) other).radius;
			Vector2 h = box.size * 0.5f;
			if (other is BoxCollider2D otherBox)
				return Math.Abs (d.x) < h.x + otherBox.size.x / 2 && Math.Abs (d.y) < h.y + otherBox.size.y / 2;
			Vector2 outside = new Vector2 (d.x - Mathf.Clamp (d.x, -h.x, h.x), d.y - Mathf.Clamp (d.y, -h.y, h.y));
			return outside.magnitude < ((CircleCollider2D) other).radius;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);
	}

	public static class Social {
		public static ISocialPlatform Active = new LocalPlatform ();
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress (string id, double progress, Action<bool> callback) { Active.ReportProgress (id, progress, callback); }
		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
		public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }
		public static void ShowLeaderboardUI () { Active.ShowLeaderboardUI (); }

		/// <summary>Until a platform is activated: no service, so sign-in fails.</summary>
		class LocalPlatform : ISocialPlatform, ILocalUser {
			public ILocalUser localUser { get { return this; } }
			public void Authenticate (Action<bool> callback) { callback (false); }
			public void ReportProgress (string id, double progress, Action<bool> callback) { callback (false); }
			public void ReportScore (long score, string board, Action<bool> callback) { callback (false); }
			public void ShowAchievementsUI () { }
			public void ShowLeaderboardUI () { }
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress (string id, double progress, Action<bool> callback);
		void ReportScore (long score, string board, Action<bool> callback);
		void ShowAchievementsUI ();
		void ShowLeaderboardUI ();
	}
}
