// Stand-in for the Unity engine (namespace UnityEngine): not Unity, only the members that the game's scripts,
// its start and its tests call. Host runs the frames and loads the scenes that the start registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Alive (Object o) { return (object) o != null && !o.destroyed; }
		public static implicit operator bool (Object o) { return Alive (o); }
		public static bool operator == (Object a, Object b) { return Alive (a) || Alive (b) ? ReferenceEquals (a, b) : true; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals (o); }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// The argument is cast to GameObject, so passing a component throws InvalidCastException
		/// in this stub, unlike Unity, which destroys just that component.
		/// </summary>
		public static void Destroy (Object obj) { Host.doomed.Add ((GameObject) obj); }
		public static void DontDestroyOnLoad (Object target) { ((GameObject) target).Root.kept = true; }

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var copy = new GameObject (original.name + "(Clone)") { tag = original.tag };
			// Only the object's own components are copied and its children are left behind in this
			// stub, unlike Unity, which clones the whole hierarchy.
			foreach (var c in original.components.Skip (1)) {
				var k = (Component) c.MemberwiseClone ();
				k.gameObject = copy;
				if (k is Behaviour b) b.awoken = b.started = false;
				copy.components.Add (k);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Wake (copy.components.OfType<Behaviour> ());
			return copy;
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return Host.Active ().SelectMany (o => o.components).OfType<T> ().ToArray ();
		}
		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T> ().FirstOrDefault (); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool activeSelf = true;
		public Transform transform;
		internal bool kept;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		internal bool activeInHierarchy { get { return activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true); } }
		internal GameObject Root { get { return transform.parent?.gameObject.Root ?? this; } }
		internal bool IsUnder (GameObject top) { return ReferenceEquals (this, top) || (transform.parent?.gameObject.IsUnder (top) ?? false); }

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			// Deactivating sends no OnDisable in this stub, unlike Unity, which calls OnDisable on
			// each script that becomes inactive.
			if (!was && activeInHierarchy) Host.Wake (Host.Active ().Where (o => o.IsUnder (this)).SelectMany (o => o.components).OfType<Behaviour> ());
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			if (c is Behaviour b && activeInHierarchy) Host.Wake (new[] { b });
			return c;
		}

		// Tells whether any script took the message.
		public bool SendMessage (string methodName, object value = null) {
			bool taken = false;
			foreach (var c in components.ToArray ()) taken |= Host.Send (c, methodName, value);
			return taken;
		}

		// A name with '/' is a path of names, from the scene's root when it starts with '/'.
		public static GameObject Find (string name) {
			return Host.Active ().FirstOrDefault (o => o.At (name.Split ('/')));
		}
		bool At (string[] path) {
			var t = transform;
			for (int i = path.Length - 1; i >= 0; i--) {
				if (path[i] == "") return i == 0 && t == null;
				if (t == null || t.name != path[i]) return false;
				t = t.parent;
			}
			return true;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Host.Active ().Where (o => o.tag == tag).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	// Positions are the world's: moving a parent leaves its children where they are.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;

		/// <summary>
		/// The name is compared whole in this stub, so a path such as "a/b" finds nothing, unlike
		/// Unity, where Transform.Find follows such paths.
		/// </summary>
		public Transform Find (string name) {
			return Host.objects.Select (o => o.transform).FirstOrDefault (t => t.parent == this && t.name == name);
		}
		public Transform FindChild (string name) { return Find (name); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (string methodName) {
			// The lookup only finds public methods here, so a private coroutine method gives null
			// and throws, unlike Unity, which also starts non-public ones.
			Host.Run (this, (IEnumerator) GetType ().GetMethod (methodName).Invoke (this, null));
		}
		public static void print (object message) { Console.WriteLine (message); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode () { return x.GetHashCode (); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion { }

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1f, 1f, 1f, 1f); } }
	}

	public static class Time {
		public static float timeScale = 1f;
		/// <summary>
		/// Every frame counts as exactly 1/60 s times the scale here, unlike Unity, which measures
		/// the real time the frame took.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Mathf {
		public static int FloorToInt (float f) { return (int) Math.Floor (f); }
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for this process, and only ints are kept, unlike Unity, which
		/// saves them between runs and also stores floats and strings.
		/// </summary>
		static Dictionary<string, int> saved = new Dictionary<string, int> ();
		public static void SetInt (string key, int value) { saved[key] = value; }
		public static int GetInt (string key, int defaultValue = 0) { return saved.TryGetValue (key, out int v) ? v : defaultValue; }
		public static bool HasKey (string key) { return saved.ContainsKey (key); }
		public static void DeleteAll () { saved.Clear (); }
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName { get { return Host.scenes[loadedLevel].name; } }
		public static void LoadLevel (int index) { Host.pending = index; }
		public static void LoadLevel (string name) { LoadLevel (Host.scenes.FindIndex (s => s.name == name)); }
		public static bool CanStreamedLevelBeLoaded (string name) { return Host.scenes.Exists (s => s.name == name); }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class TextAsset : Object { public string text; }
	public class Collider2D : Component { }
	public class Rigidbody2D : Component { public Vector2 velocity; }

	public class SpriteRenderer : Component {
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Camera : Behaviour {
		public static Camera main { get { return GameObject.FindGameObjectsWithTag ("MainCamera").Select (o => o.GetComponent<Camera> ()).FirstOrDefault (); } }
	}

	public class AudioListener : Behaviour {
		public static bool pause;
	}

	// Clips have no length: a song plays until it is stopped or replaced; one-shots are said on the console.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip, float volumeScale = 1f) {
			Console.WriteLine ("[audio] " + clip.name + (volumeScale != 1f ? " " + volumeScale : ""));
		}
		/// <summary>
		/// Plays on enable whenever a clip is set, as if playOnAwake were always on. Unity starts
		/// it only when playOnAwake is set.
		/// </summary>
		void OnEnable () { if (clip) Play (); }
	}

	// Each state lasts one second of scaled time.
	public class Animator : Behaviour {
		string state;
		float time;
		public void Play (string stateName) { state = stateName; time = 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo { name = state, normalizedTime = time }; }
		/// <summary>
		/// Always false in this stub, unlike Unity, which reports true while a transition runs.
		/// </summary>
		public bool IsInTransition (int layerIndex) { return false; }
		void Update () { time += Time.deltaTime; }
		void OnEnable () { time = 0; }
	}

	public struct AnimatorStateInfo {
		internal string name;
		public float normalizedTime;
		public bool IsName (string name) { return this.name == name; }
	}

	// The engine's side that the start drives: its scenes, its frames, and the messages it sends to the scripts.
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<GameObject> doomed = new List<GameObject> ();
		internal static List<(string name, Action build)> scenes = new List<(string, Action)> ();
		internal static int? pending;
		static bool building;
		static List<Routine> routines = new List<Routine> ();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
		}

		public static void Register (string name, Action build) { scenes.Add ((name, build)); }

		internal static GameObject[] Active () { return objects.Where (o => o.activeInHierarchy).ToArray (); }
		static Behaviour[] Live () { return Active ().SelectMany (o => o.components).OfType<Behaviour> ().Where (b => b.enabled).ToArray (); }

		// Runs one frame of 1/60 s; tells whether a scene was loaded at its end.
		public static bool Frame () {
			Behaviour next;
			while ((next = Live ().FirstOrDefault (b => !b.started)) != null) {
				next.started = true;
				Send (next, "Start");
			}
			SendAll ("Update");
			foreach (var r in routines.ToArray ()) {
				if (!r.owner) routines.Remove (r);
				else if ((r.wait -= Time.deltaTime) <= 0.0001f) Resume (r);
			}
			SendAll ("LateUpdate");
			SendAll ("OnGUI");

			foreach (var top in doomed.ToArray ()) Remove (o => o.IsUnder (top));
			doomed.Clear ();
			if (pending == null) return false;
			Application.loadedLevel = pending.Value;
			pending = null;
			Remove (o => !o.Root.kept);
			building = true;
			scenes[Application.loadedLevel].build ();
			building = false;
			Wake (Active ().Where (o => !o.Root.kept).SelectMany (o => o.components).OfType<Behaviour> ());
			return true;
		}

		static void SendAll (string message) {
			foreach (var b in Live ()) if (b.started) Send (b, message);
		}

		static void Remove (Func<GameObject, bool> which) {
			foreach (var o in objects.Where (which).ToArray ()) {
				o.destroyed = true;
				o.components.ForEach (c => c.destroyed = true);
			}
			objects.RemoveAll (o => o.destroyed);
		}

		internal static void Wake (IEnumerable<Behaviour> behaviours) {
			if (building) return;
			foreach (var b in behaviours.ToArray ()) {
				if (!b.awoken) {
					b.awoken = true;
					Send (b, "Awake");
				}
				Send (b, "OnEnable");
			}
		}

		internal static void Run (MonoBehaviour owner, IEnumerator body) { Resume (new Routine { owner = owner, body = body }); }

		static void Resume (Routine r) {
			routines.Remove (r);
			try {
				if (!r.body.MoveNext ()) return;
			} catch (Exception e) {
				Report (e);
				return;
			}
			r.wait = (r.body.Current as WaitForSeconds)?.seconds ?? 0f;
			routines.Add (r);
		}

		// Calls the method of that name, private or public, as Unity's messages do; tells whether there was one.
		internal static bool Send (object target, string method, object value = null) {
			try {
				var m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) return false;
				var p = m.GetParameters ();
				m.Invoke (target, p.Length == 0 ? null : new[] { value is IConvertible ? Convert.ChangeType (value, p[0].ParameterType) : value });
			} catch (Exception e) {
				Report (e.InnerException ?? e);
			}
			return true;
		}

		static void Report (Exception e) { Console.WriteLine (e.GetType ().Name + ": " + e.Message); }
	}
}
