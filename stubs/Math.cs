// Stand-in for the Unity engine (not Unity's code): the vector and math types that src/ uses.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2 (0, 0);
		public static Vector2 one => new Vector2 (1, 1);
		public static Vector2 up => new Vector2 (0, 1);
		public static Vector2 down => new Vector2 (0, -1);
		public float magnitude => MathF.Sqrt (x * x + y * y);

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static Vector2 operator * (float d, Vector2 a) => a * d;
		public static Vector2 operator / (Vector2 a, float d) => new Vector2 (a.x / d, a.y / d);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);

		public static float Distance (Vector2 a, Vector2 b) => (a - b).magnitude;
		public static Vector2 MoveTowards (Vector2 current, Vector2 target, float maxDistanceDelta) => Vector3.MoveTowards (current, target, maxDistanceDelta);
		public override string ToString () => $"({x:0.00}, {y:0.00})";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		// As in Unity, equality allows for float rounding.
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals (object other) => other is Vector3 v && this == v;
		public override int GetHashCode () => HashCode.Combine (x, y, z);

		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			if (distance <= maxDistanceDelta || distance == 0)
				return target;
			return current + toTarget / distance * maxDistanceDelta;
		}

		public override string ToString () => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		/// <summary>
		/// This identity holds no rotation data at all. Unity's identity is the quaternion (0, 0,
		/// 0, 1).
		/// </summary>
		public static Quaternion identity => new Quaternion ();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red => new Color (1, 0, 0);
		public static Color white => new Color (1, 1, 1);
	}

	public static class Mathf
	{
		public static float Abs (float f) => Math.Abs (f);
		public static float Cos (float f) => MathF.Cos (f);
		public static float Ceil (float f) => MathF.Ceiling (f);
		public static float Sign (float f) => f >= 0 ? 1 : -1;
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);

		public static float PingPong (float t, float length)
		{
			float cycle = t - MathF.Floor (t / (length * 2)) * length * 2;
			return length - Math.Abs (cycle - length);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}
}
