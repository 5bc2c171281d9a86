// Stand-in for the Unity engine (a host program, not rebuilt): vectors, colours and the maths
// and random helpers that the game's scripts call.
namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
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

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public override string ToString() {
			return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")";
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1) {
		}

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		// halves round to even, as in the engine
		public static int RoundToInt(float f) {
			return (int)System.Math.Round(f);
		}

		public static int FloorToInt(float f) {
			return (int)System.Math.Floor(f);
		}

		public static int Abs(int value) {
			return System.Math.Abs(value);
		}

		public static float Sqrt(float f) {
			return (float)System.Math.Sqrt(f);
		}

		public static float Pow(float f, float p) {
			return (float)System.Math.Pow(f, p);
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		// max exclusive
		public static int Range(int min, int max) {
			return max > min ? random.Next(min, max) : min;
		}

		/// <summary>
		/// Here the result never reaches max, because NextDouble stays below 1; Unity's float Range
		/// can return max itself.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}
}
