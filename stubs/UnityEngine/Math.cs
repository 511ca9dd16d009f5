// Stand-in for the Unity engine's maths types (Vector2, Vector3, Quaternion, Color, Mathf, Random):
// only the members that the game's scripts and the example host call. System.Numerics does the rotations.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator * (float f, Vector3 a) { return a * f; }

		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp (t, 0, 1); }

		public static float Distance (Vector3 a, Vector3 b) { return N.Vector3.Distance (a.n, b.n); }

		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, unlike Unity, whose Vector3 indexer
		/// throws for an index outside 0 to 2.
		/// </summary>
		internal float this [int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		internal N.Vector3 n { get { return new N.Vector3 (x, y, z); } }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		Quaternion (N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }

		N.Quaternion n { get { return new N.Quaternion (x, y, z, w); } }

		public static Quaternion identity { get { return new Quaternion (N.Quaternion.Identity); } }

		/// <summary>A zero axis gives no rotation.</summary>
		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			if (axis.n == N.Vector3.Zero)
				return identity;
			return new Quaternion (N.Quaternion.CreateFromAxisAngle (N.Vector3.Normalize (axis.n), angle * Mathf.Deg2Rad));
		}

		/// <summary>Turns round z, then x, then y, as the engine does.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		/// <summary>
		/// Write-only in this stub, unlike Unity, where eulerAngles can also be read.
		/// </summary>
		public Vector3 eulerAngles { set { this = Euler (value.x, value.y, value.z); } }

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (N.Quaternion.Inverse (q.n)); }

		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion (a.n * b.n); }

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			N.Vector3 r = N.Vector3.Transform (v.n, q.n);
			return new Vector3 (r.X, r.Y, r.Z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color (1, 1, 1); } }
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180;

		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Pow (float f, float p) { return MathF.Pow (f, p); }
		/// <summary>
		/// Math.Clamp throws when min exceeds max, unlike Unity's Mathf.Clamp, which does not
		/// throw.
		/// </summary>
		public static float Clamp (float f, float min, float max) { return Math.Clamp (f, min, max); }
		public static int FloorToInt (float f) { return (int)MathF.Floor (f); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp (t, 0, 1); }

		/// <summary>Takes the shorter way round from a to b.</summary>
		public static float LerpAngle (float a, float b, float t)
		{
			float delta = ((b - a) % 360 + 360) % 360;
			if (delta > 180)
				delta -= 360;
			return a + delta * Clamp (t, 0, 1);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static void InitState (int seed) { random = new System.Random (seed); }

		/// <summary>The upper end is excluded.</summary>
		public static int Range (int min, int max) { return max <= min ? min : random.Next (min, max); }

		/// <summary>
		/// NextDouble stays below 1, so max is never returned here, unlike Unity, whose float Range
		/// and value include their upper end.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }

		public static float value { get { return (float)random.NextDouble (); } }
	}
}
