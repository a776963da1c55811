// Stand-in for UnityEngine, the engine: plain objects, components, transforms and Unity's frame loop, headless (no renderer, no physics).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a null reference counts as false in this stub, unlike Unity, which also gives false
		/// for an object that has been destroyed.
		/// </summary>
		public static implicit operator bool (Object o) { return (object) o != null; }

		/// <summary>
		/// Any argument that is not a GameObject throws an InvalidCastException in this stub,
		/// unlike Unity, which can also instantiate a component and gives back its copy.
		/// </summary>
		public static Object Instantiate (Object original) { return Host.Clone ((GameObject) original); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform = new Transform ();
		internal bool activeSelf = true;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			Attach (transform);
			Host.all.Add (this);
		}

		internal void Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
		}

		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (value == activeSelf) return;
				activeSelf = value;
				Host.Changed (this);
			}
		}

		// Children first, then the object itself, as Unity does: a script's OnEnable may then hide its children.
		public void SetActiveRecursively (bool state)
		{
			foreach (Transform t in transform.children.ToArray ()) t.gameObject.SetActiveRecursively (state);
			active = state;
		}

		public T GetComponent<T> () where T : class { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			Attach (c);
			if (activeSelf && !Host.loading) Host.Wake (c);
			return c;
		}

		public void SendMessage (string methodName, object value = null)
		{
			bool found = false;
			foreach (Component c in components.ToArray ())
			{
				MethodInfo m = Host.Method (c.GetType (), methodName, true);
				if (m == null) continue;
				found = true;
				ParameterInfo[] ps = m.GetParameters ();
				object arg = value == null || ps.Length == 0 || ps[0].ParameterType.IsInstanceOfType (value) ? value
					: Convert.ChangeType (value, ps[0].ParameterType, CultureInfo.InvariantCulture);
				Host.Invoke (m, c, ps.Length == 0 ? null : new[] { arg });
			}
			if (!found) Debug.LogError ("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		/// <summary>
		/// The whole name is compared exactly in this stub, unlike Unity, which treats a name
		/// containing '/' as a path through the hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Host.all.FirstOrDefault (g => g.activeSelf && g.name == name); }

		public static GameObject FindGameObjectWithTag (string tag) { return Host.all.FirstOrDefault (g => g.activeSelf && g.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }

		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && gameObject.activeSelf) Host.Call (this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartRoutine (this, routine); }

		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine ((IEnumerator) Host.Invoke (Host.Method (GetType (), methodName, false), this, null));
		}

		public void StopAllCoroutines () { Host.StopRoutines (this); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform> ();
		internal Transform par;

		public Transform parent
		{
			get { return par; }
			set
			{
				// World position and rotation are kept across the reparenting, but localScale is
				// never adjusted in this stub, unlike Unity, which also keeps the world scale as
				// far as it can.
				Vector3 p = position;
				Quaternion r = rotation;
				if (par != null) par.children.Remove (this);
				par = value;
				if (value != null) value.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		Vector3 lossyScale { get { return par == null ? localScale : Vector3.Scale (par.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return par == null ? localPosition : par.position + par.rotation * Vector3.Scale (par.lossyScale, localPosition); }
			set
			{
				if (par == null) { localPosition = value; return; }
				Vector3 s = par.lossyScale, v = Quaternion.Inverse (par.rotation) * (value - par.position);
				localPosition = new Vector3 (v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return par == null ? localRotation : par.rotation * localRotation; }
			set { localRotation = par == null ? value : Quaternion.Inverse (par.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) { return children[index]; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public float magnitude { get { return (float) Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp (t, 0f, 1f); }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z)
		{
			double h = Math.PI / 360;
			Quaternion qx = new Quaternion ((float) Math.Sin (x * h), 0, 0, (float) Math.Cos (x * h));
			Quaternion qy = new Quaternion (0, (float) Math.Sin (y * h), 0, (float) Math.Cos (y * h));
			Quaternion qz = new Quaternion (0, 0, (float) Math.Sin (z * h), (float) Math.Cos (z * h));
			return qy * qx * qz;
		}

		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }

		public Vector3 eulerAngles
		{
			get
			{
				double m12 = 2 * (y * z - w * x), ex, ey, ez = 0;
				if (Math.Abs (m12) < 0.99999)
				{
					ex = Math.Asin (-m12);
					ey = Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else
				{
					ex = -Math.Sign (m12) * Math.PI / 2;
					ey = Math.Atan2 (-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
				}
				return new Vector3 (Degrees (ex), Degrees (ey), Degrees (ez));
			}
		}

		static float Degrees (double r)
		{
			double d = Math.Round (r * 180 / Math.PI, 4) % 360;
			return (float) (d < 0 ? d + 360 : d);
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		public static int Clamp (int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp (t, 0f, 1f); }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static float Sin (float f) { return (float) Math.Sin (f); }
	}

	public static class Random
	{
		/// <summary>
		/// The generator always starts from seed 0, so every run gives the same sequence, unlike
		/// Unity, which seeds its generator differently on each start.
		/// </summary>
		internal static System.Random rng = new System.Random (0);

		public static int seed { set { rng = new System.Random (value); } }

		public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }

		/// <summary>
		/// NextDouble stays below 1, so max itself is never returned in this stub, unlike Unity,
		/// whose float Range includes max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float) rng.NextDouble () * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public static class Application
	{
		public static int targetFrameRate;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Convert.ToHexString (System.Security.Cryptography.MD5.HashData (System.Text.Encoding.UTF8.GetBytes (Environment.MachineName))).ToLower (); } }
	}

	public class HideInInspector : Attribute { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		/// <summary>
		/// No sound plays and isPlaying stays true until Stop is called, unlike Unity, where it
		/// turns false on its own once the clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }

		public void Stop () { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// The empty body has no effect in this stub, unlike Unity, where Stop halts every
		/// animation playing on the object.
		/// </summary>
		public void Stop () { }
	}

	// What lasts between starts: kept in a file, read by Host.Reset and written by Save (and by Host.Quit, as Unity does at exit).
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object> ();
		internal static string path;

		public static int GetInt (string key, int defaultValue = 0) { object v; return values.TryGetValue (key, out v) && v is int ? (int) v : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0) { object v; return values.TryGetValue (key, out v) && v is float ? (float) v : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { object v; return values.TryGetValue (key, out v) && v is string ? (string) v : defaultValue; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void SetFloat (string key, float value) { values[key] = value; }
		public static void SetString (string key, string value) { values[key] = value; }
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteAll () { values.Clear (); }

		public static void Save ()
		{
			File.WriteAllLines (path, values.Select (p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString (p.Key)
				+ "\t" + Uri.EscapeDataString (Convert.ToString (p.Value, CultureInfo.InvariantCulture))));
		}

		internal static void Load (string file)
		{
			path = file;
			values.Clear ();
			if (!File.Exists (file)) return;
			foreach (string[] f in File.ReadAllLines (file).Select (l => l.Split ('\t')))
			{
				string v = Uri.UnescapeDataString (f[2]);
				values[Uri.UnescapeDataString (f[1])] = f[0] == "i" ? int.Parse (v) : f[0] == "f" ? float.Parse (v, CultureInfo.InvariantCulture) : (object) v;
			}
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();

		public void AddField (string fieldName, string value) { fields.Add (new KeyValuePair<string, string> (fieldName, value)); }

		public void AddField (string fieldName, int i) { AddField (fieldName, i.ToString ()); }
	}

	// A real HTTP POST of the form; a coroutine that yields it waits until it is done.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly Task<string> task;

		public WWW (string url, WWWForm form)
		{
			task = Post (url, form);
		}

		static async Task<string> Post (string url, WWWForm form)
		{
			HttpResponseMessage r = await client.PostAsync (url, new FormUrlEncodedContent (form.fields));
			return r.IsSuccessStatusCode ? null : (int) r.StatusCode + " " + r.ReasonPhrase;
		}

		public bool isDone { get { return task.IsCompleted; } }

		public string error { get { return !task.IsCompleted ? null : task.IsFaulted ? task.Exception.GetBaseException ().Message : task.Result; } }
	}

	// The host's part: what the Unity player itself does (loading the scene, the frame loop, quitting). The example and the tests call it.
	public static class Host
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal static bool loading = true;
		static List<Coroutine> routines = new List<Coroutine> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static double time, realtime;

		public static IEnumerable<GameObject> Objects { get { return all; } }

		// A new, empty scene being loaded (objects built now wake in Awaken), with PlayerPrefs read from the file.
		public static void Reset (string prefsFile)
		{
			all.Clear ();
			routines.Clear ();
			loading = true;
			time = realtime = 0;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Random.seed = 0;
			PlayerPrefs.Load (prefsFile);
		}

		// The scene is loaded: Awake and OnEnable for the components of active objects, in the order they were built.
		public static void Awaken ()
		{
			loading = false;
			foreach (GameObject g in all.ToArray ()) if (g.activeSelf) Changed (g);
		}

		public static void Frame (float step)
		{
			if (loading) Awaken ();
			Time.frameCount++;
			Time.deltaTime = step * Time.timeScale;
			time += Time.deltaTime;
			realtime += step;
			Time.time = (float) time;
			Time.realtimeSinceStartup = (float) realtime;
			// Only each object's own active flag is checked, so a component whose parent is
			// inactive still gets Start, Update and LateUpdate here, unlike Unity, which skips
			// objects under an inactive parent.
			MonoBehaviour[] live = all.Where (g => g.activeSelf).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();
			foreach (MonoBehaviour b in live) if (Live (b) && !b.started) { b.started = true; Call (b, "Start"); }
			foreach (MonoBehaviour b in live) if (Live (b)) Call (b, "Update");
			foreach (Coroutine c in routines.ToArray ()) if (!c.done && c.frame != Time.frameCount && Ready (c)) Step (c);
			routines.RemoveAll (c => c.done);
			foreach (MonoBehaviour b in live) if (Live (b)) Call (b, "LateUpdate");
		}

		// Runs that much game time at 60 frames a second of real time.
		public static void Run (float seconds)
		{
			for (int i = (int) Math.Round (seconds * 60); i > 0; i--) Frame (1 / 60f);
		}

		public static void Quit () { PlayerPrefs.Save (); }

		static bool Live (Behaviour b) { return b.awoken && b.on && b.gameObject.activeSelf; }

		internal static void Changed (GameObject g)
		{
			if (loading) return;
			foreach (Component c in g.components.ToArray ())
			{
				if (g.activeSelf) Wake (c);
				else if (c is Behaviour && c.awoken)
				{
					if (c is MonoBehaviour) StopRoutines ((MonoBehaviour) c);
					if (((Behaviour) c).on) Call (c, "OnDisable");
				}
			}
		}

		internal static void Wake (Component c)
		{
			if (!c.gameObject.activeSelf) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call (c, "Awake");
			}
			if (c is Behaviour && ((Behaviour) c).on) Call (c, "OnEnable");
		}

		internal static MethodInfo Method (Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name + withArg;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length <= (withArg ? 1 : 0));
				methods[key] = m;
			}
			return m;
		}

		internal static object Invoke (MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke (target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				throw;
			}
		}

		internal static void Call (Component c, string name)
		{
			MethodInfo m = Method (c.GetType (), name, false);
			if (m == null) return;
			IEnumerator e = Invoke (m, c, null) as IEnumerator;
			if (e != null) ((MonoBehaviour) c).StartCoroutine (e);
		}

		internal static Coroutine StartRoutine (MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeSelf)
			{
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add (c);
			Step (c);
			return c;
		}

		internal static void StopRoutines (MonoBehaviour owner)
		{
			foreach (Coroutine c in routines) if (c.owner == owner) c.done = true;
		}

		static void Step (Coroutine c)
		{
			c.frame = Time.frameCount;
			bool more;
			try
			{
				more = c.routine.MoveNext ();
			}
			catch
			{
				c.done = true;
				throw;
			}
			if (c.done) return;
			c.done = !more;
			c.wait = more ? c.routine.Current : null;
			WaitForSeconds w = c.wait as WaitForSeconds;
			if (w != null) c.until = time + w.seconds - 1e-6;
		}

		static bool Ready (Coroutine c)
		{
			if (c.wait is WaitForSeconds) return time >= c.until;
			if (c.wait is WWW) return ((WWW) c.wait).isDone;
			if (c.wait is Coroutine) return ((Coroutine) c.wait).done;
			return true;
		}

		// Instantiate: a copy of the object with its children and components; references into the original point into the copy.
		internal static GameObject Clone (GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			GameObject copy = Copy (original, null, map);
			foreach (KeyValuePair<object, object> p in map.ToArray ())
			{
				Behaviour from = p.Key as Behaviour;
				if (from == null) continue;
				((Behaviour) p.Value).on = from.on;
				for (Type t = from.GetType (); t != typeof (MonoBehaviour) && t != typeof (Behaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (!typeof (Delegate).IsAssignableFrom (f.FieldType))
							f.SetValue (p.Value, Remap (f.GetValue (from), map));
			}
			foreach (GameObject g in map.Values.OfType<GameObject> ().ToArray ()) if (g.activeSelf) Changed (g);
			return copy;
		}

		static GameObject Copy (GameObject from, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject (from.name) { tag = from.tag, activeSelf = from.activeSelf };
			map[from] = g;
			map[from.transform] = g.transform;
			Transform t = g.transform, o = from.transform;
			if (parent != null) parent.children.Add (t);
			t.par = parent;
			t.localPosition = o.localPosition;
			t.localRotation = o.localRotation;
			t.localScale = o.localScale;
			foreach (Component c in from.components.Where (c => !(c is Transform)))
			{
				Component n = (Component) Activator.CreateInstance (c.GetType (), true);
				g.Attach (n);
				map[c] = n;
			}
			foreach (Transform child in o.children.ToArray ()) Copy (child.gameObject, t, map);
			return g;
		}

		static object Remap (object v, Dictionary<object, object> map)
		{
			object n;
			if (v != null && map.TryGetValue (v, out n)) return n;
			Array a = v as Array;
			if (a == null || !typeof (Object).IsAssignableFrom (a.GetType ().GetElementType ())) return v;
			Array b = (Array) a.Clone ();
			for (int i = 0; i < b.Length; i++) b.SetValue (Remap (a.GetValue (i), map), i);
			return b;
		}
	}
}
