// Stand-in for the game engine (not the engine itself): the vector, rotation, colour and number
// helpers that the scripts in src/ call, written from those callers.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2 (0f, 0f); } }

		public static float Distance (Vector2 a, Vector2 b) {
			float dx = a.x - b.x, dy = a.y - b.y;
			return (float)Math.Sqrt (dx * dx + dy * dy);
		}

		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0f); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }
		public static Vector3 down { get { return new Vector3 (0f, -1f, 0f); } }

		internal float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		/// <summary>A zero vector stays zero.</summary>
		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public void Normalize () { this = normalized; }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0f) {
				return target;
			}
			return current + d / m * maxDistanceDelta;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		internal static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		internal Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			double half = angle * Mathf.Deg2Rad / 2.0;
			float s = (float)Math.Sin (half);
			return new Quaternion (n.x * s, n.y * s, n.z * s, (float)Math.Cos (half));
		}

		/// <summary>Rotates about z, then x, then y.</summary>
		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, new Vector3 (0f, 1f, 0f)) * AngleAxis (x, new Vector3 (1f, 0f, 0f)) * AngleAxis (z, Vector3.forward);
		}

		internal Quaternion inverse { get { return new Quaternion (-x, -y, -z, w); } }

		/// <summary>The angle about z, in degrees, of a rotation in the plane.</summary>
		internal float angleZ { get { return (float)(2.0 * Math.Atan2 (z, w) * Mathf.Rad2Deg); } }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			// v + 2w(u x v) + 2u x (u x v), with u the vector part.
			float cx = q.y * v.z - q.z * v.y, cy = q.z * v.x - q.x * v.z, cz = q.x * v.y - q.y * v.x;
			float dx = q.y * cz - q.z * cy, dy = q.z * cx - q.x * cz, dz = q.x * cy - q.y * cx;
			return new Vector3 (v.x + 2f * (q.w * cx + dx), v.y + 2f * (q.w * cy + dy), v.z + 2f * (q.w * cz + dz));
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180.0 / Math.PI);
		internal const float Deg2Rad = (float)(Math.PI / 180.0);

		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		public static float Round (float f) { return (float)Math.Round (f, MidpointRounding.ToEven); }
	}

	public static class Random {
		static System.Random _random = new System.Random ();

		public static void InitState (int seed) { _random = new System.Random (seed); }

		/// <summary>Both ends included.</summary>
		public static float Range (float min, float max) {
			return min + (float)(_random.Next (0, int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
		}

		/// <summary>The maximum is excluded; an empty range gives min.</summary>
		public static int Range (int min, int max) { return max <= min ? min : _random.Next (min, max); }
	}
}
