// Stand-in for Unity's math types (UnityEngine is not available here): the members the game calls.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		static Quaternion AngleAxis(float degrees, Vector3 axis) {
			float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
			axis = axis.normalized;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
		}

		// Unity turns about z first, then x, then y.
		public static Quaternion Euler(Vector3 degrees) =>
			AngleAxis(degrees.y, new Vector3(0, 1, 0)) * AngleAxis(degrees.x, new Vector3(1, 0, 0)) * AngleAxis(degrees.z, Vector3.forward);

		public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
			from = from.normalized;
			to = to.normalized;
			float dot = Vector3.Dot(from, to);
			if (from.sqrMagnitude == 0 || to.sqrMagnitude == 0 || dot > 0.999999f)
				return identity;
			if (dot < -0.999999f) {
				Vector3 axis = Vector3.Cross(new Vector3(1, 0, 0), from);
				if (axis.sqrMagnitude < 1e-6f)
					axis = Vector3.Cross(new Vector3(0, 1, 0), from);
				return AngleAxis(180, axis);
			}
			Vector3 c = Vector3.Cross(from, to);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1 + dot));
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0)
				return identity;
			Vector3 r = Vector3.Cross(up, f).normalized;
			if (r.sqrMagnitude == 0)
				r = Vector3.Cross(Math.Abs(f.x) < 0.9f ? new Vector3(1, 0, 0) : new Vector3(0, 1, 0), f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			// The rotation whose matrix has the columns r, u, f.
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = MathF.Sqrt(trace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				float s = MathF.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				float s = MathF.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = MathF.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0, 1);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) {
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float wa = 1 - t, wb = t;
			if (dot < 0.9995f) {
				float angle = MathF.Acos(dot), sin = MathF.Sin(angle);
				wa = MathF.Sin(wa * angle) / sin;
				wb = MathF.Sin(wb * angle) / sin;
			}
			return Normalize(new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w));
		}

		static Quaternion Normalize(Quaternion q) {
			float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w);
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color operator -(Color c, Color d) => new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Pow(float f, float p) => MathF.Pow(f, p);
	}
}
