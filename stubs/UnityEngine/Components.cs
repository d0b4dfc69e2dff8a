// Stand-in for the game engine (not the engine itself): the engine's components as state only
// (nothing is drawn, no sound is output, colliders only report contacts), written from the
// callers in src/.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		public Color color = new Color (1f, 1f, 1f, 1f);
	}

	/// <summary>A blank placeholder.</summary>
	public class Sprite : Object {
		public Sprite (string name) { this.name = name; }
	}

	public class Renderer : Component {
		Material _material;

		public Material material { get { return _material ?? (_material = new Material ()); } }

		/// <summary>Each copy has its own material.</summary>
		internal override Component Copy () {
			Renderer r = (Renderer)base.Copy ();
			r._material = new Material { color = material.color };
			return r;
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
	}

	/// <summary>Keeps its parameters; nothing animates.</summary>
	public class Animator : Component {
		Dictionary<string, object> _parameters = new Dictionary<string, object> ();

		public float speed = 1f;

		public void SetTrigger (string name) { _parameters[name] = true; }
		public void SetBool (string name, bool value) { _parameters[name] = value; }
		public void SetInteger (string name, int value) { _parameters[name] = value; }

		public bool GetBool (string name) {
			object value;
			return _parameters.TryGetValue (name, out value) && value is bool b && b;
		}

		internal override Component Copy () {
			Animator a = (Animator)base.Copy ();
			a._parameters = new Dictionary<string, object> (_parameters);
			return a;
		}
	}

	/// <summary>An orthographic camera looking along z.</summary>
	public class Camera : Component {
		public float orthographicSize = 5f;

		/// <summary>The active camera whose object is tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (GameObject o in Host.objects) {
					Camera c = o.GetComponent<Camera> ();
					if (c != null && o.tag == "MainCamera" && o.live) {
						return c;
					}
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			Vector3 c = transform.position;
			float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3 (c.x + (position.x / Screen.width * 2f - 1f) * halfWidth, c.y + (position.y / Screen.height * 2f - 1f) * halfHeight, c.z + position.z);
		}

		public Vector3 ScreenToViewportPoint (Vector3 position) {
			return new Vector3 (position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public abstract class Collider2D : Component {
		internal Vector2 center { get { return transform.position; } }

		/// <summary>Whether the point lies within pad of the collider.</summary>
		internal abstract bool Holds (Vector2 point, float pad);
	}

	/// <summary>Scaled by the larger of its object's x and y scale.</summary>
	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Math.Max (Math.Abs (s.x), Math.Abs (s.y));
			}
		}

		internal override bool Holds (Vector2 point, float pad) { return Vector2.Distance (center, point) <= worldRadius + pad; }
	}

	/// <summary>Scaled and turned with its object.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1f, 1f);

		internal Vector2 half {
			get {
				Vector3 s = transform.lossyScale;
				return new Vector2 (Math.Abs (s.x) * size.x / 2f, Math.Abs (s.y) * size.y / 2f);
			}
		}

		/// <summary>A world point in the box's own axes, from its centre.</summary>
		internal Vector2 Local (Vector2 point) {
			return Quaternion.AngleAxis (-transform.rotation.angleZ, Vector3.forward) * new Vector3 (point.x - center.x, point.y - center.y, 0f);
		}

		internal override bool Holds (Vector2 point, float pad) {
			Vector2 l = Local (point), h = half;
			float dx = Math.Max (Math.Abs (l.x) - h.x, 0f), dy = Math.Max (Math.Abs (l.y) - h.y, 0f);
			return dx * dx + dy * dy <= pad * pad;
		}

		internal IEnumerable<Vector2> Corners () {
			Quaternion r = Quaternion.AngleAxis (transform.rotation.angleZ, Vector3.forward);
			Vector2 h = half;
			foreach (Vector3 corner in new[] { new Vector3 (h.x, h.y, 0f), new Vector3 (-h.x, h.y, 0f), new Vector3 (h.x, -h.y, 0f), new Vector3 (-h.x, -h.y, 0f) }) {
				Vector3 p = r * corner;
				yield return new Vector2 (center.x + p.x, center.y + p.y);
			}
		}
	}

	/// <summary>The other side of a contact.</summary>
	public class Collision2D {
		internal Collision2D (GameObject other) { gameObject = other; }

		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit2D {
		/// <summary>Null when nothing is hit.</summary>
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D {
		/// <summary>The active collider that holds the point; the one with the lowest z where several do.</summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			Collider2D best = null;
			foreach (Collider2D c in Host.Colliders ()) {
				if (c.Holds (origin, 0f) && (best == null || c.transform.position.z < best.transform.position.z)) {
					best = c;
				}
			}
			return new RaycastHit2D { collider = best };
		}

		public static Collider2D[] OverlapCircleAll (Vector2 point, float radius, int layerMask) {
			List<Collider2D> found = new List<Collider2D> ();
			foreach (Collider2D c in Host.Colliders ()) {
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Holds (point, radius)) {
					found.Add (c);
				}
			}
			return found.ToArray ();
		}

		public static void IgnoreCollision (Collider2D collider1, Collider2D collider2) { Host.ignored.Add (Host.Pair (collider1, collider2)); }

		internal static bool Overlap (Collider2D a, Collider2D b) {
			if (b is CircleCollider2D cb) {
				return a.Holds (cb.center, cb.worldRadius);
			}
			if (a is CircleCollider2D ca) {
				return b.Holds (ca.center, ca.worldRadius);
			}
			return !Apart ((BoxCollider2D)a, (BoxCollider2D)b) && !Apart ((BoxCollider2D)b, (BoxCollider2D)a);
		}

		/// <summary>Whether b lies wholly beyond one side of a, along a's axes.</summary>
		static bool Apart (BoxCollider2D a, BoxCollider2D b) {
			Vector2 h = a.half;
			float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
			foreach (Vector2 corner in b.Corners ()) {
				Vector2 l = a.Local (corner);
				minX = Math.Min (minX, l.x);
				maxX = Math.Max (maxX, l.x);
				minY = Math.Min (minY, l.y);
				maxY = Math.Max (maxY, l.y);
			}
			return minX > h.x || maxX < -h.x || minY > h.y || maxY < -h.y;
		}
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> _layers = new Dictionary<string, int> { { "Default", 0 } };

		/// <summary>Each name its own layer, the same every time.</summary>
		public static int NameToLayer (string layerName) {
			int layer;
			if (!_layers.TryGetValue (layerName, out layer)) {
				layer = _layers[layerName] = 7 + _layers.Count;
			}
			return layer;
		}
	}

	public class AudioClip : Object {
		public float length { get; private set; }

		/// <summary>A silent clip of lengthSamples / frequency seconds.</summary>
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>No sound is output; time runs while it plays.</summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float time;
		public AudioRolloffMode rolloffMode;
		public float dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f, panStereo, spatialBlend, spread;

		public bool isPlaying { get; private set; }

		/// <summary>Starts, or resumes where Pause left it.</summary>
		public void Play () { isPlaying = true; }
		public void Pause () { isPlaying = false; }
		public void Stop () { isPlaying = false; time = 0f; }

		internal void Advance (float deltaTime) {
			if (!isPlaying || clip == null) {
				return;
			}
			time += deltaTime;
			if (time >= clip.length) {
				if (loop && clip.length > 0f) {
					time %= clip.length;
				} else {
					Stop ();
				}
			}
		}
	}
}
