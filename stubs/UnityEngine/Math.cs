// Stand-in for the engine's maths types: only the members the scripts call, with real maths.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);
		/// <summary>
		/// Unity's normalized gives the zero vector for any magnitude below 1e-5. This stub scales
		/// every nonzero vector to length one and returns a zero vector unchanged.
		/// </summary>
		internal Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		internal static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		// degrees between two directions
		public static float Angle (Vector3 from, Vector3 to) {
			float d = from.magnitude * to.magnitude;
			return d == 0 ? 0 : (float)(Math.Acos (Math.Clamp (Dot (from, to) / d, -1, 1)) * 180 / Math.PI);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
		}

		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x; this.y = y; this.z = z; this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		internal static Quaternion AngleAxis (float angle, Vector3 axis) {
			axis = axis.normalized;
			float s = (float)Math.Sin (angle * Math.PI / 360);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (angle * Math.PI / 360));
		}

		// degrees about z, then x, then y
		public static Quaternion Euler (float x, float y, float z) =>
			AngleAxis (y, Vector3.up) * AngleAxis (x, new Vector3 (1, 0)) * AngleAxis (z, Vector3.forward);

		// faces forward with y up
		public static Quaternion LookRotation (Vector3 forward) {
			if (forward.magnitude == 0) return identity;
			forward = forward.normalized;
			return Euler ((float)(-Math.Asin (forward.y) * 180 / Math.PI), (float)(Math.Atan2 (forward.x, forward.z) * 180 / Math.PI), 0);
		}

		static float Dot (Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		static float Angle (Quaternion a, Quaternion b) {
			float d = Math.Abs (Dot (a, b));
			return d >= 1 ? 0 : (float)(Math.Acos (d) * 360 / Math.PI);
		}

		// turns from toward to by at most maxDegreesDelta, the shorter way
		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = Angle (from, to);
			if (angle <= maxDegreesDelta) return to;
			if (Dot (from, to) < 0) to = new Quaternion (-to.x, -to.y, -to.z, -to.w);
			double half = angle * Math.PI / 360, t = maxDegreesDelta / angle;
			float a = (float)(Math.Sin ((1 - t) * half) / Math.Sin (half)), b = (float)(Math.Sin (t * half) / Math.Sin (half));
			return new Quaternion (a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z), t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Sin (float f) => (float)Math.Sin (f);
		public static float Round (float f) => (float)Math.Round (f);
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r; this.g = g; this.b = b; this.a = a;
		}

		public static Color yellow => new Color (1, 0.92f, 0.016f);
		public static Color red => new Color (1, 0, 0);

		public override string ToString () => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}
}
