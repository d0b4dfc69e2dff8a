// Stand-in for the game engine (not the engine itself). The host's part: the public members of
// Host do the engine's part for the example and the tests, and no script calls them. They run one
// frame, set the mouse and touches for the next frame, set the screen's size, register a level
// builder, clear the scene and list the active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation> ();
		internal static readonly HashSet<long> ignored = new HashSet<long> ();
		static readonly List<Coroutine> _coroutines = new List<Coroutine> ();
		static readonly List<KeyValuePair<Object, double>> _destroys = new List<KeyValuePair<Object, double>> ();
		static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action> ();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo> ();
		static HashSet<long> _contacts = new HashSet<long> ();
		static double _now;
		static int _frame;

		/// <summary>Runs one frame: Awake and Start, Update, coroutines, physics, audio, level loads, destruction.</summary>
		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			_now += deltaTime;
			_frame++;

			List<Component> pending = new List<Component> ();
			foreach (GameObject o in objects.ToArray ()) {
				if (o.live) {
					pending.AddRange (o.components.FindAll (c => !c.started));
				}
			}
			foreach (Component c in pending) {
				if (!c.awoken) {
					c.awoken = true;
					Send (c, "Awake");
				}
			}
			foreach (Component c in pending) {
				if (!c.started && !c.destroyed && c.gameObject.live) {
					c.started = true;
					Send (c, "Start");
				}
			}

			foreach (GameObject o in objects.ToArray ()) {
				foreach (Component c in o.components.ToArray ()) {
					if (c.started && !c.destroyed && o.live) {
						Send (c, "Update");
					}
				}
			}

			foreach (Coroutine co in _coroutines.ToArray ()) {
				if (co.owner.destroyed || !co.owner.gameObject.live) {
					co.done = true;
				}
				if (!co.done && Ready (co)) {
					Step (co);
				}
			}
			_coroutines.RemoveAll (co => co.done);

			Physics (deltaTime);

			foreach (GameObject o in objects.ToArray ()) {
				foreach (Component c in o.components) {
					if (c is AudioSource source) {
						source.Advance (deltaTime);
					}
				}
			}

			foreach (AsyncOperation load in loads.ToArray ()) {
				loads.Remove (load);
				Action build;
				if (_builders.TryGetValue (load.level, out build)) {
					build ();
					load.progress = 1f;
				} else {
					Debug.LogError ("Level '" + load.level + "' couldn't be loaded");
				}
			}

			foreach (KeyValuePair<Object, double> d in _destroys.ToArray ()) {
				if (d.Value <= _now + 1e-6) {
					_destroys.Remove (d);
					Remove (d.Key);
				}
			}
			objects.RemoveAll (o => o.destroyed);

			Input.wasHeld = Input.held;
			Input.touches.RemoveAll (t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < Input.touches.Count; i++) {
				Touch t = Input.touches[i];
				t.phase = TouchPhase.Stationary;
				Input.touches[i] = t;
			}
		}

		/// <summary>Mouse button 0 held or not at a screen pixel, for the next frame.</summary>
		public static void SetMouse (float x, float y, bool held) {
			Input.mousePosition = new Vector3 (x, y, 0f);
			Input.held = held;
		}

		/// <summary>A finger at a screen pixel for the next frame; one that began stays down until it ends.</summary>
		public static void SetTouch (int fingerId, TouchPhase phase, float x, float y) {
			Touch touch = new Touch { fingerId = fingerId, phase = phase, position = new Vector2 (x, y) };
			int i = Input.touches.FindIndex (t => t.fingerId == fingerId);
			if (i < 0) {
				Input.touches.Add (touch);
			} else {
				Input.touches[i] = touch;
			}
		}

		public static void SetScreen (int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>Builds the level of that name when a script asks for it.</summary>
		public static void RegisterLevel (string name, Action builder) { _builders[name] = builder; }

		/// <summary>Destroys everything and starts again from time 0, with no input and the default screen.</summary>
		public static void Clear () {
			foreach (GameObject o in objects) {
				Kill (o);
			}
			objects.Clear ();
			loads.Clear ();
			ignored.Clear ();
			_coroutines.Clear ();
			_destroys.Clear ();
			_builders.Clear ();
			_contacts.Clear ();
			_now = 0;
			_frame = 0;
			Input.held = Input.wasHeld = false;
			Input.touches.Clear ();
			PlayerPrefs.floats.Clear ();
			SetScreen (1920, 1080);
		}

		/// <summary>The objects active in the scene, in creation order.</summary>
		public static List<GameObject> ActiveObjects () { return objects.FindAll (o => o.live); }

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Step (co);
			if (!co.done) {
				_coroutines.Add (co);
			}
			return co;
		}

		static bool Ready (Coroutine co) {
			if (_frame <= co.frame) {
				return false;
			}
			if (co.wait is WaitForSeconds) {
				return _now + 1e-6 >= co.until;
			}
			if (co.wait is AsyncOperation load) {
				return load.progress >= 1f;
			}
			return !(co.wait is Coroutine inner) || inner.done;
		}

		static void Step (Coroutine co) {
			try {
				if (co.routine.MoveNext ()) {
					co.wait = co.routine.Current;
					co.frame = _frame;
					if (co.wait is WaitForSeconds w) {
						co.until = _now + w.seconds;
					}
				} else {
					co.done = true;
				}
			} catch (Exception e) {
				co.done = true;
				Report (e);
			}
		}

		internal static void Destroy (Object obj, float t) {
			if (Object.IsNull (obj)) {
				return;
			}
			if (t <= 0f && obj is GameObject o) {
				o.dying = true;
			}
			_destroys.Add (new KeyValuePair<Object, double> (obj, _now + t));
		}

		static void Remove (Object obj) {
			if (obj is GameObject o) {
				if (o.transform.parent != null) {
					o.transform.parent.children.Remove (o.transform);
				}
				Kill (o);
			} else if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			}
		}

		/// <summary>A destroyed object takes its components and children with it.</summary>
		static void Kill (GameObject o) {
			o.destroyed = true;
			foreach (Component c in o.components) {
				c.destroyed = true;
			}
			foreach (Transform child in o.transform.children) {
				Kill (child.gameObject);
			}
		}

		/// <summary>
		/// Copies a hierarchy; script components get the original's public fields, and a field
		/// that points into the original points to the copy's counterpart.
		/// </summary>
		internal static GameObject Clone (GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			List<Component> scripts = new List<Component> ();
			GameObject copy = CloneTree (original, map, scripts);
			copy.name = original.name + "(Clone)";
			foreach (Component script in scripts) {
				foreach (FieldInfo f in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
					f.SetValue (map[script], Remap (f.GetValue (script), map));
				}
			}
			return copy;
		}

		static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map, List<Component> scripts) {
			GameObject copy = new GameObject (source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive (source.activeSelf);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (c is Transform) {
					continue;
				}
				Component made = c is MonoBehaviour ? (Component)Activator.CreateInstance (c.GetType ()) : c.Copy ();
				made.awoken = made.started = false;
				copy.Attach (made);
				map[c] = made;
				if (c is MonoBehaviour) {
					scripts.Add (c);
				}
			}
			foreach (Transform child in source.transform.children) {
				CloneTree (child.gameObject, map, scripts).transform.Adopt (copy.transform);
			}
			return copy;
		}

		static object Remap (object value, Dictionary<Object, Object> map) {
			Object mapped;
			if (value is Object o && map.TryGetValue (o, out mapped)) {
				return mapped;
			}
			if (value is Array array) {
				Array copy = (Array)array.Clone ();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue (Remap (array.GetValue (i), map), i);
				}
				return copy;
			}
			return value;
		}

		internal static List<Collider2D> Colliders () {
			List<Collider2D> found = new List<Collider2D> ();
			foreach (GameObject o in objects) {
				if (o.live) {
					foreach (Component c in o.components) {
						if (c is Collider2D collider) {
							found.Add (collider);
						}
					}
				}
			}
			return found;
		}

		internal static long Pair (Collider2D a, Collider2D b) {
			return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
		}

		/// <summary>
		/// Moves each body by its velocity, then sends OnCollisionEnter2D to both sides of each
		/// pair of colliders that begin to overlap, where at least one side has a body.
		/// </summary>
		static void Physics (float deltaTime) {
			foreach (GameObject o in objects.ToArray ()) {
				Rigidbody2D body = o.GetComponent<Rigidbody2D> ();
				if (body != null && o.live) {
					Vector3 p = o.transform.position;
					o.transform.position = new Vector3 (p.x + body.velocity.x * deltaTime, p.y + body.velocity.y * deltaTime, p.z);
				}
			}
			List<Collider2D> colliders = Colliders ();
			bool[] hasBody = colliders.ConvertAll (c => c.GetComponent<Rigidbody2D> () != null).ToArray ();
			HashSet<long> contacts = new HashSet<long> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					long key = Pair (a, b);
					if ((!hasBody[i] && !hasBody[j]) || a.gameObject == b.gameObject || ignored.Contains (key) || !Physics2D.Overlap (a, b)) {
						continue;
					}
					contacts.Add (key);
					if (!_contacts.Contains (key) && a.gameObject.live && b.gameObject.live) {
						Collide (a, b);
						Collide (b, a);
					}
				}
			}
			_contacts = contacts;
		}

		static void Collide (Collider2D self, Collider2D other) {
			Collision2D collision = new Collision2D (other.gameObject);
			foreach (Component c in self.gameObject.components.ToArray ()) {
				if (!c.destroyed) {
					Send (c, "OnCollisionEnter2D", collision);
				}
			}
		}

		/// <summary>Calls a script's message method, public or not, declared or inherited; a fault is logged.</summary>
		static void Send (Component c, string message, params object[] args) {
			if (!(c is MonoBehaviour)) {
				return;
			}
			MethodInfo method = Method (c.GetType (), message);
			if (method == null) {
				return;
			}
			try {
				method.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
			}
		}

		static MethodInfo Method (Type type, string message) {
			string key = type.FullName + "." + message;
			MethodInfo found;
			if (_methods.TryGetValue (key, out found)) {
				return found;
			}
			int arguments = message == "OnCollisionEnter2D" ? 1 : 0;
			for (Type t = type; found == null && t != typeof (MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == message && m.GetParameters ().Length == arguments) {
						found = m;
						break;
					}
				}
			}
			return _methods[key] = found;
		}

		static void Report (Exception e) {
			string trace = e.StackTrace ?? "";
			int end = trace.IndexOf ('\n');
			Debug.LogError (e.GetType ().Name + ": " + e.Message + " " + (end < 0 ? trace : trace.Substring (0, end)).Trim ());
		}
	}
}
