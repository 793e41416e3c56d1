// Stand-in for Unity's engine (not rebuilt here): vectors, rotation about z, colour, rectangles,
// Mathf and Random, with Unity's ranges.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => default;
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public Vector2 normalized { get { var m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
		/// <summary>Component-wise.</summary>
		public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => default;
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized { get { var m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

		/// <summary>Degrees between the two directions, 0..180.</summary>
		public static float Angle(Vector3 a, Vector3 b)
		{
			double d = a.magnitude * b.magnitude;
			return d < 1e-15 ? 0 : (float)(Math.Acos(Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / d, -1, 1)) * 180 / Math.PI);
		}

		internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		internal static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	/// <summary>
	/// Holds only x and y, unlike Unity's Vector4, which also has z and w (Unity's conversion from
	/// Vector2 sets those to 0).
	/// </summary>
	public struct Vector4
	{
		public float x, y;

		public static implicit operator Vector4(Vector2 v) => new Vector4 { x = v.x, y = v.y };
	}

	/// <summary>
	/// A rotation kept as Euler angles; only the angle about z turns vectors (the game is flat).
	/// </summary>
	public struct Quaternion
	{
		Vector3 euler;

		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(x, y, z) };

		/// <summary>Each angle in 0..360, as Unity reports them.</summary>
		public Vector3 eulerAngles => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));

		static float Wrap(float a) => a - 360 * (float)Math.Floor(a / 360);

		/// <summary>
		/// Negates each angle, which matches Unity's inverse only for a turn about a single axis.
		/// </summary>
		internal Quaternion Inverse() => new Quaternion { euler = euler * -1 };

		/// <summary>
		/// Adds Euler angles, unlike Unity, which multiplies quaternions; the two agree only while
		/// both rotations turn about z alone.
		/// </summary>
		internal static Quaternion Multiply(Quaternion a, Quaternion b) => new Quaternion { euler = a.euler + b.euler };

		internal Vector3 Rotate(Vector3 v)
		{
			double r = euler.z * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		public static bool operator !=(Rect a, Rect b) => !(a == b);
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Acos(float f) => (float)Math.Acos(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Log(float f, float p) => (float)Math.Log(f, p);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static int Max(int a, int b) => Math.Max(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		/// <summary>Halves go to the even number, as Unity's does.</summary>
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0, 1);
	}

	/// <summary>
	/// Unity's ranges: an int maximum is excluded, a float maximum can come out.
	/// </summary>
	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>
		/// Seeding restarts System.Random, so a given seed yields a different sequence from the one
		/// Unity's generator gives for it.
		/// </summary>
		public static void InitState(int seed) => rng = new System.Random(seed);

		/// <summary>0..1, both ends included.</summary>
		public static float value => rng.Next(0x1000001) / (float)0x1000000;

		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
