// Stand-in for the Unity engine, not the engine: vectors, rotations, colours and random numbers.
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.x * f, a.y * f); }
		public static Vector2 operator /(Vector2 a, float f) { return new Vector2(a.x / f, a.y / f); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

		public void Normalize() {
			float length = magnitude;
			// A length of exactly 0 gives zero here, while Unity also gives zero for any length up
			// to about 1e-5.
			this = length > 0 ? this / length : zero;
		}

		public void Scale(Vector3 v) { x *= v.x; y *= v.y; z *= v.z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
	}

	/// <summary>
	/// Holds its Euler angles in degrees, each in 0..360.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) {
			// Unity turns the angles into a rotation and may read back an equivalent but different
			// triple; here the wrapped input is stored and returned as is.
			return new Quaternion { eulerAngles = new Vector3(wrap(x), wrap(y), wrap(z)) };
		}

		static float wrap(float angle) { return ((angle % 360) + 360) % 360; }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) { return a + (b - a) * System.Math.Clamp(t, 0f, 1f); }
		public static int Min(int a, int b) { return System.Math.Min(a, b); }
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static void InitState(int seed) { generator = new System.Random(seed); }

		/// <summary>
		/// 0 to 1, both included.
		/// </summary>
		public static float value { get { return generator.Next(16777217) / 16777216f; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>
		/// max is excluded; min comes back when max is not above it.
		/// </summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}
}
