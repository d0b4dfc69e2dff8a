// Stand-in for the game engine (not the engine itself): objects, components, transforms and
// coroutines as the scripts in src/ use them, written from those callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int _lastId;
		internal int id = NextId ();
		internal bool destroyed;
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal static int NextId () { return ++_lastId; }

		public int GetInstanceID () { return id; }

		/// <summary>Destroyed objects count as null.</summary>
		internal static bool IsNull (Object o) { return (object)o == null || o.destroyed; }

		public static bool operator == (Object a, Object b) { return IsNull (a) ? IsNull (b) : !IsNull (b) && ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object other) { return ReferenceEquals (this, other); }
		public override int GetHashCode () { return id; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object obj) { Host.Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { Host.Destroy (obj, t); }
		/// <summary>
		/// Does nothing in this stub; Unity keeps the object alive when a new scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) { }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be copied here, and anything else fails the cast. Unity also
			// accepts a component, copying its object and returning the copy's component.
			GameObject copy = Host.Clone ((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool dying;
		bool _active = true;

		public string tag = "Untagged";
		public int layer;

		/// <summary>Joins the scene at its root.</summary>
		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			Attach (transform);
			Host.objects.Add (this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }

		/// <summary>Active up the chain of parents, and not destroyed or about to be.</summary>
		internal bool live {
			get { return _active && !dying && !destroyed && (transform.parent == null || transform.parent.gameObject.live); }
		}

		public void SetActive (bool value) { _active = value; }

		public T AddComponent<T> () where T : Component {
			return (T)Attach ((Component)Activator.CreateInstance (typeof (T)));
		}

		internal Component Attach (Component c) {
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T found && !c.destroyed) {
					return found;
				}
			}
			return default (T);
		}

		/// <summary>An active object with that name.</summary>
		public static GameObject Find (string name) {
			foreach (GameObject o in Host.objects) {
				if (o.name == name && o.live) {
					return o;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		/// <summary>
		/// Only the getter is overridden, so setting a component's name sets a field of the
		/// component and leaves the object's name unchanged. Unity renames the object.
		/// </summary>
		public override string name { get { return gameObject.name; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		/// <summary>Its own object first, then the active children, depth first.</summary>
		public T[] GetComponentsInChildren<T> () {
			List<T> found = new List<T> ();
			Collect (transform, found);
			return found.ToArray ();
		}

		static void Collect<T> (Transform t, List<T> found) {
			foreach (Component c in t.gameObject.components) {
				if (c is T match) {
					found.Add (match);
				}
			}
			foreach (Transform child in t.children) {
				if (child.gameObject.activeSelf) {
					Collect (child, found);
				}
			}
		}

		/// <summary>An engine component's copy for a cloned object; scripts are copied by Host.Clone.</summary>
		internal virtual Component Copy () {
			Component c = (Component)MemberwiseClone ();
			c.id = NextId ();
			return c;
		}
	}

	public class MonoBehaviour : Component {
		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine (this, routine); }

		/// <summary>Runs a method of its own, found by name; one that returns no routine simply runs.</summary>
		public Coroutine StartCoroutine (string methodName) {
			for (Type t = GetType (); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					IEnumerator routine = m.Invoke (this, null) as IEnumerator;
					return routine == null ? null : StartCoroutine (routine);
				}
			}
			Debug.LogError ("Coroutine '" + methodName + "' couldn't be started");
			return null;
		}

		public void StopCoroutine (Coroutine routine) {
			if (routine != null) {
				routine.done = true;
			}
		}
	}

	public class Transform : Component {
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = new Vector3 (1f, 1f, 1f);
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		internal Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

		internal Vector3 lossyScale {
			get { return _parent == null ? _localScale : Vector3.Scale (_parent.lossyScale, _localScale); }
		}

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.position + _parent.rotation * Vector3.Scale (_parent.lossyScale, _localPosition); }
			set {
				if (_parent == null) {
					_localPosition = value;
				} else {
					Vector3 s = _parent.lossyScale;
					_localPosition = Vector3.Scale (_parent.rotation.inverse * (value - _parent.position), new Vector3 (1f / s.x, 1f / s.y, 1f / s.z));
				}
			}
		}

		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : _parent.rotation.inverse * value; }
		}

		public Vector3 eulerAngles { set { rotation = Quaternion.Euler (value.x, value.y, value.z); } }

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null) {
					_parent.children.Remove (this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add (this);
				}
				position = p;
				rotation = r;
			}
		}

		/// <summary>Along the object's own axes.</summary>
		public void Translate (Vector3 translation) { position = position + rotation * translation; }

		public void Rotate (Vector3 eulers) { _localRotation = _localRotation * Quaternion.Euler (eulers.x, eulers.y, eulers.z); }

		/// <summary>A direct child, active or not.</summary>
		public Transform Find (string name) {
			// Names are compared whole, so a path such as a/b finds nothing here, whereas Unity
			// walks the path down through the children.
			foreach (Transform child in children) {
				if (child.name == name) {
					return child;
				}
			}
			return null;
		}

		public Transform GetChild (int index) { return children[index]; }

		/// <summary>Joins a parent with the local position, rotation and scale kept as they are.</summary>
		internal void Adopt (Transform parent) {
			_parent = parent;
			parent.children.Add (this);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public sealed class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation {
		internal string level;

		public float progress { get; internal set; }
	}
}
