// Stand-in for the Unity engine: vectors, rotations, colours and the math helpers that the scripts use.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : new Vector2(0, 0); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public float SqrMagnitude() { return sqrMagnitude; }

		public static float SqrMagnitude(Vector3 v) { return v.sqrMagnitude; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		public static Vector3 ClampMagnitude(Vector3 v, float maxLength) {
			return v.sqrMagnitude > maxLength * maxLength ? v.normalized * maxLength : v;
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 delta = target - current;
			float distance = delta.magnitude;
			if (distance <= maxDistanceDelta || distance == 0) return target;
			return current + delta / distance * maxDistanceDelta;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		/// <summary>
		/// Rotates about z, then x, then y, as the engine does.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) {
			return Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(Vector3.forward, z);
		}

		private static Quaternion Axis(Vector3 axis, float degrees) {
			float half = degrees * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		/// <summary>
		/// A zero direction gives the identity.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward) {
			if (forward.sqrMagnitude < 1e-10f) return identity;
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
			if (r.sqrMagnitude < 1e-10f) r = Vector3.right;
			Vector3 u = Vector3.Cross(f, r);
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = (float)Math.Sqrt(trace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
		}

		public Vector3 eulerAngles {
			get {
				float ex = (float)Math.Asin(Mathf.Clamp(-2 * (y * z - w * x), -1, 1));
				float ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		private static float Degrees(float radians) { return (radians * Mathf.Rad2Deg + 360) % 360; }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	/// <summary>
	/// A row-major 4x4 matrix for affine transforms.
	/// </summary>
	public struct Matrix4x4 {
		/// <summary>
		/// A default-constructed matrix here has a null array, so multiplying it or calling
		/// MultiplyPoint throws, whereas Unity's default Matrix4x4 is all zeros.
		/// </summary>
		private float[] m;

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) {
			Vector3 r = rotation * new Vector3(scale.x, 0, 0);
			Vector3 u = rotation * new Vector3(0, scale.y, 0);
			Vector3 f = rotation * new Vector3(0, 0, scale.z);
			Matrix4x4 result = new Matrix4x4();
			result.m = new float[] { r.x, u.x, f.x, position.x, r.y, u.y, f.y, position.y, r.z, u.z, f.z, position.z, 0, 0, 0, 1 };
			return result;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
			Matrix4x4 result = new Matrix4x4();
			result.m = new float[16];
			for (int row = 0; row < 4; row++) {
				for (int col = 0; col < 4; col++) {
					for (int k = 0; k < 4; k++) result.m[row * 4 + col] += a.m[row * 4 + k] * b.m[k * 4 + col];
				}
			}
			return result;
		}

		public Vector3 MultiplyPoint(Vector3 p) {
			return new Vector3(m[0] * p.x + m[1] * p.y + m[2] * p.z + m[3], m[4] * p.x + m[5] * p.y + m[6] * p.z + m[7], m[8] * p.x + m[9] * p.y + m[10] * p.z + m[11]);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }

		public static Color Lerp(Color from, Color to, float t) {
			t = Mathf.Clamp01(t);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct Plane {
		private Vector3 normal;
		private float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) {
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		/// <summary>
		/// False when the ray runs parallel to the plane or points away from it.
		/// </summary>
		public bool Raycast(Ray ray, out float enter) {
			float along = Vector3.Dot(ray.direction, normal);
			enter = 0;
			if (Math.Abs(along) < 1e-6f) return false;
			enter = -(Vector3.Dot(ray.origin, normal) + distance) / along;
			return enter > 0;
		}
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask mask; mask.value = value; return mask; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float InverseLerp(float a, float b, float value) { return a == b ? 0 : Clamp01((value - a) / (b - a)); }

		public static float MoveTowards(float current, float target, float maxDelta) {
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Math.Sign(target - current) * maxDelta;
		}

		private static readonly int[] permutation = MakePermutation();

		private static int[] MakePermutation() {
			System.Random random = new System.Random(0);
			int[] p = new int[512];
			for (int i = 0; i < 256; i++) p[i] = i;
			for (int i = 255; i > 0; i--) {
				int j = random.Next(i + 1);
				int swap = p[i];
				p[i] = p[j];
				p[j] = swap;
			}
			for (int i = 0; i < 256; i++) p[256 + i] = p[i];
			return p;
		}

		/// <summary>
		/// Two-dimensional gradient noise, mapped to 0..1.
		/// </summary>
		public static float PerlinNoise(float x, float y) {
			// Values come from a fixed-seed table with only four gradients and are clamped to
			// 0..1, so they won't match Unity's noise, which can also stray slightly outside 0..1.
			int xi = (int)Math.Floor(x) & 255;
			int yi = (int)Math.Floor(y) & 255;
			float xf = x - (float)Math.Floor(x);
			float yf = y - (float)Math.Floor(y);
			float u = Fade(xf);
			float v = Fade(yf);
			int aa = permutation[permutation[xi] + yi];
			int ab = permutation[permutation[xi] + yi + 1];
			int ba = permutation[permutation[xi + 1] + yi];
			int bb = permutation[permutation[xi + 1] + yi + 1];
			float bottom = Lerp(Gradient(aa, xf, yf), Gradient(ba, xf - 1, yf), u);
			float top = Lerp(Gradient(ab, xf, yf - 1), Gradient(bb, xf - 1, yf - 1), u);
			return Clamp01((bottom + (top - bottom) * v) * 0.5f + 0.5f);
		}

		private static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }

		private static float Gradient(int hash, float x, float y) {
			switch (hash & 3) {
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				default: return -x - y;
			}
		}
	}

	public static class Random {
		/// <summary>
		/// Starts from seed 0, so every run gives the same sequence until InitState is called,
		/// whereas Unity seeds its generator differently on each launch.
		/// </summary>
		private static System.Random random = new System.Random(0);

		public static void InitState(int seed) { random = new System.Random(seed); }
		/// <summary>
		/// NextDouble never returns 1, so this stays below 1, while Unity's Random.value can return
		/// 1; the float Range built on it likewise never reaches max here.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}
}
