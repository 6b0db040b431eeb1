// A stand-in for the Unity engine, not the engine: the maths types the game's scripts use.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0f, 0f);
		public static Vector2 one => new Vector2(1f, 1f);
		public static Vector2 up => new Vector2(0f, 1f);
		public static Vector2 right => new Vector2(1f, 0f);

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		/// <summary>
		/// Compares each component exactly in this stub, unlike Unity, whose == counts two Vector2s
		/// as equal when the squared length of their difference is below a tiny epsilon, so values
		/// that differ only by rounding compare unequal here.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public override bool Equals(object other) => other is Vector2 v && x.Equals(v.x) && y.Equals(v.y);
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => "(" + F(x) + ", " + F(y) + ")";

		static string F(float f) => f.ToString("F1", CultureInfo.InvariantCulture);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public float sqrMagnitude => x * x + y * y + z * z;

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m < 1e-5f ? zero : this / m;
			}
		}

		public void Normalize() { this = normalized; }

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		/// <summary>
		/// Exact here too, unlike Unity's approximate Vector3 ==, which is true when the squared
		/// magnitude of the difference is below a tiny epsilon; the zero checks in this file still
		/// work because normalized returns exactly zero for short vectors.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3 Cross(Vector3 a, Vector3 b) =>
			new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float SqrMagnitude(Vector3 v) => v.sqrMagnitude;
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static float Angle(Vector3 from, Vector3 to) {
			float fm = from.magnitude, tm = to.magnitude;
			if (fm < 1e-5f || tm < 1e-5f) return 0f;
			float c = Mathf.Clamp(Dot(from, to) / (fm * tm), -1f, 1f);
			return MathF.Acos(c) * Mathf.Rad2Deg;
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 diff = target - current;
			float d = diff.magnitude;
			if (d <= maxDistanceDelta || d == 0f) return target;
			return current + diff / d * maxDistanceDelta;
		}

		// A unit vector at right angles to both unit vectors a and b (their plane), or to a alone when
		// they are parallel or opposite: then cross with up, or with right if that is zero.
		static Vector3 Perpendicular(Vector3 a, Vector3 b, float dot) {
			Vector3 p = (b - a * dot).normalized;
			if (p != zero) return p;
			Vector3 axis = Cross(a, up).normalized;
			if (axis == zero) axis = Cross(a, right).normalized;
			return Cross(axis, a).normalized;
		}

		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
			float cm = current.magnitude, tm = target.magnitude;
			if (cm < 1e-5f || tm < 1e-5f) return MoveTowards(current, target, maxMagnitudeDelta);
			Vector3 cd = current / cm, td = target / tm;
			float dot = Mathf.Clamp(Dot(cd, td), -1f, 1f);
			float angle = MathF.Acos(dot);
			float mag = Mathf.MoveTowards(cm, tm, maxMagnitudeDelta);
			if (angle <= maxRadiansDelta) return td * mag;
			Vector3 p = Perpendicular(cd, td, dot);
			return (cd * MathF.Cos(maxRadiansDelta) + p * MathF.Sin(maxRadiansDelta)) * mag;
		}

		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			float am = a.magnitude, bm = b.magnitude;
			if (am < 1e-5f || bm < 1e-5f) return Lerp(a, b, t);
			Vector3 ad = a / am, bd = b / bm;
			float dot = Mathf.Clamp(Dot(ad, bd), -1f, 1f);
			if (dot > 0.99999f) return Lerp(a, b, t);
			float angle = MathF.Acos(dot) * t;
			Vector3 p = Perpendicular(ad, bd, dot);
			return (ad * MathF.Cos(angle) + p * MathF.Sin(angle)) * (am + (bm - am) * t);
		}

		public override bool Equals(object other) =>
			other is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => "(" + F(x) + ", " + F(y) + ", " + F(z) + ")";

		static string F(float f) => f.ToString("F1", CultureInfo.InvariantCulture);
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion AngleAxis(float degrees, Vector3 axis) {
			float h = degrees * Mathf.Deg2Rad * 0.5f;
			Vector3 v = axis.normalized * MathF.Sin(h);
			return new Quaternion(v.x, v.y, v.z, MathF.Cos(h));
		}

		// z about Z, then x about X, then y about Y, all world axes.
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			// v' = v + w t + u x t, with u = (x, y, z) and t = 2 (u x v)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		/// <summary>
		/// Compares each component exactly, unlike Unity's Quaternion ==, which is true when the
		/// dot product of the two is just below one or higher, so nearly equal rotations also match
		/// there.
		/// </summary>
		public static bool operator ==(Quaternion a, Quaternion b) => a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
		public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

		public static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f) return q;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 zA = forward.normalized;
			// A zero forward quietly gives identity in this stub; Unity also returns identity but
			// logs that the look rotation viewing vector is zero.
			if (zA == Vector3.zero) return identity;
			Vector3 xA = Vector3.Cross(upwards, zA).normalized;
			if (xA == Vector3.zero) xA = Vector3.Cross(Vector3.forward, zA).normalized;
			if (xA == Vector3.zero) xA = Vector3.Cross(Vector3.right, zA).normalized;
			Vector3 yA = Vector3.Cross(zA, xA);
			return FromAxes(xA, yA, zA);
		}

		// The rotation matrix with columns xA, yA, zA, as a quaternion (trace-based).
		static Quaternion FromAxes(Vector3 xA, Vector3 yA, Vector3 zA) {
			float m00 = xA.x, m01 = yA.x, m02 = zA.x;
			float m10 = xA.y, m11 = yA.y, m12 = zA.y;
			float m20 = xA.z, m21 = yA.z, m22 = zA.z;
			float tr = m00 + m11 + m22, s;
			Quaternion q;
			if (tr > 0f) {
				s = MathF.Sqrt(tr + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			} else if (m00 > m11 && m00 > m22) {
				s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			} else if (m11 > m22) {
				s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			} else {
				s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q;
		}

		public Vector3 eulerAngles {
			get {
				float n = MathF.Sqrt(x * x + y * y + z * z + w * w);
				if (n == 0f) return Vector3.zero;
				float qx = x / n, qy = y / n, qz = z / n, qw = w / n;
				// Entries of the rotation matrix M = R_y * R_x * R_z that are needed.
				float m00 = 1f - 2f * (qy * qy + qz * qz);
				float m02 = 2f * (qx * qz + qw * qy);
				float m10 = 2f * (qx * qy + qw * qz);
				float m11 = 1f - 2f * (qx * qx + qz * qz);
				float m12 = 2f * (qy * qz - qw * qx);
				float m20 = 2f * (qx * qz - qw * qy);
				float m22 = 1f - 2f * (qx * qx + qy * qy);
				float ex, ey, ez;
				if (MathF.Abs(m12) > 0.99999f) {
					ex = m12 < 0f ? 90f : -90f;
					ey = MathF.Atan2(-m20, m00) * Mathf.Rad2Deg;
					ez = 0f;
				} else {
					ex = MathF.Asin(Mathf.Clamp(-m12, -1f, 1f)) * Mathf.Rad2Deg;
					ey = MathF.Atan2(m02, m22) * Mathf.Rad2Deg;
					ez = MathF.Atan2(m10, m11) * Mathf.Rad2Deg;
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
			set { this = Euler(value); }
		}

		// Into 0..360, with -0 and 360 mapped to 0.
		static float Wrap(float a) {
			a %= 360f;
			if (a < 0f) a += 360f;
			if (a >= 360f || a == 0f) a = 0f;
			return a;
		}

		public override bool Equals(object other) =>
			other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => "(" + F(x) + ", " + F(y) + ", " + F(z) + ", " + F(w) + ")";

		static string F(float f) => f.ToString("F1", CultureInfo.InvariantCulture);
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Abs(float f) => MathF.Abs(f);
		public static int Abs(int i) => Math.Abs(i);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Tan(float f) => MathF.Tan(f);
		public static float Atan(float f) => MathF.Atan(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		public static float MoveTowards(float current, float target, float maxDelta) {
			if (MathF.Abs(target - current) <= maxDelta) return target;
			return current + Sign(target - current) * maxDelta;
		}

		public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0f, length);

		public static float DeltaAngle(float current, float target) {
			float d = Repeat(target - current, 360f);
			if (d > 180f) d -= 360f;
			return d;
		}

		/// <summary>
		/// Behaves differently from Unity near the target. Unity returns the target itself once the
		/// angle gap is within maxDelta, while this stub returns current plus the gap, which need
		/// not lie in 0..360. Example: current 350, target 10, maxDelta 30: DeltaAngle gives 20,
		/// and MoveTowards(350, 370, 30) returns 370, where Unity gives 10.
		/// </summary>
		public static float MoveTowardsAngle(float current, float target, float maxDelta) =>
			MoveTowards(current, current + DeltaAngle(current, target), maxDelta);
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);
		public static Color red => new Color(1f, 0f, 0f, 1f);
		public static Color green => new Color(0f, 1f, 0f, 1f);
		public static Color blue => new Color(0f, 0f, 1f, 1f);
		public static Color yellow => new Color(1f, 0.92f, 0.016f, 1f);

		public static Color Lerp(Color a, Color b, float t) {
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		/// <summary>
		/// Exact here, unlike Unity, which compares Colors as Vector4s and so allows a tiny
		/// tolerance.
		/// </summary>
		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator !=(Color x, Color y) => !(x == y);

		public override bool Equals(object other) =>
			other is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => "RGBA(" + F(r) + ", " + F(g) + ", " + F(b) + ", " + F(a) + ")";

		static string F(float f) => f.ToString("F3", CultureInfo.InvariantCulture);
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		public float xMax => x + width;
		public float yMax => y + height;
		public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);

		public bool Contains(Vector2 point) => point.x >= x && point.x < xMax && point.y >= y && point.y < yMax;

		public override string ToString() =>
			"(x:" + F(x) + ", y:" + F(y) + ", width:" + F(width) + ", height:" + F(height) + ")";

		static string F(float f) => f.ToString("F2", CultureInfo.InvariantCulture);
	}

	public struct Ray {
		Vector3 m_Origin, m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin => m_Origin;
		public Vector3 direction => m_Direction;
	}

	public static class Random {
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
	}
}
