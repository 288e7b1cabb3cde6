// Stand-in for the Unity engine, which no registry serves: vectors, rotations and colours in
// Unity's frame (left-handed, Y up, Z forward), only as far as the game's code calls them.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt (Dot (this, this)); } }
		/// <summary>
		/// A zero vector divides by zero here and gives NaN components, while Unity's normalized
		/// returns a zero vector for lengths below a tiny threshold.
		/// </summary>
		public Vector3 normalized { get { return this / magnitude; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static float Dot (Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		/// <summary>Angle in degrees, 0 to 180, between two directions.</summary>
		public static float Angle (Vector3 from, Vector3 to)
		{
			// A zero direction makes cos NaN, which Math.Clamp passes through, so the result here
			// is NaN; Unity returns 0 in that case.
			float cos = Dot (from.normalized, to.normalized);
			return (float)(Math.Acos (Math.Clamp (cos, -1f, 1f)) * Mathf.Rad2Deg);
		}

		public override string ToString ()
		{
			return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		static Quaternion AngleAxis (float degrees, Vector3 axis)
		{
			double half = degrees * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin (half);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (half));
		}

		/// <summary>Turns about Z, then X, then Y, each angle in degrees.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 angles)
		{
			return Euler (angles.x, angles.y, angles.z);
		}

		/// <summary>Angles in [0, 360) that Euler turns back into this rotation.</summary>
		public Vector3 eulerAngles {
			get {
				double m00 = 1 - 2.0 * (y * y + z * z), m02 = 2.0 * (x * z + y * w), m10 = 2.0 * (x * y + z * w);
				double m11 = 1 - 2.0 * (x * x + z * z), m12 = 2.0 * (y * z - x * w), m20 = 2.0 * (x * z - y * w), m22 = 1 - 2.0 * (x * x + y * y);
				double sinX = Math.Clamp (-m12, -1, 1), ay = Math.Atan2 (m02, m22), az = Math.Atan2 (m10, m11);
				// Looking straight up or down, only the sum of the Y and Z turns counts.
				if (Math.Abs (sinX) > 0.999999) {
					ay = Math.Atan2 (-m20, m00);
					az = 0;
				}
				return new Vector3 (Wrap (Math.Asin (sinX)), Wrap (ay), Wrap (az));
			}
		}

		static float Wrap (double radians)
		{
			float degrees = (float)(radians * Mathf.Rad2Deg);
			return (degrees % 360f + 360f) % 360f;
		}

		/// <summary>The rotation whose Z axis is forward and whose Y axis leans toward up.</summary>
		public static Quaternion LookRotation (Vector3 forward, Vector3 up)
		{
			// A zero forward gives NaN through the normalizations here, while Unity returns the
			// identity rotation for it.
			Vector3 z = forward.normalized;
			Vector3 x = Vector3.Cross (up, z).normalized;
			Vector3 y = Vector3.Cross (z, x);
			float trace = x.x + y.y + z.z;
			Quaternion q;
			if (trace > 0) {
				float s = (float)Math.Sqrt (trace + 1) * 2;
				q = new Quaternion ((y.z - z.y) / s, (z.x - x.z) / s, (x.y - y.x) / s, s / 4);
			} else if (x.x > y.y && x.x > z.z) {
				float s = (float)Math.Sqrt (1 + x.x - y.y - z.z) * 2;
				q = new Quaternion (s / 4, (y.x + x.y) / s, (z.x + x.z) / s, (y.z - z.y) / s);
			} else if (y.y > z.z) {
				float s = (float)Math.Sqrt (1 + y.y - x.x - z.z) * 2;
				q = new Quaternion ((y.x + x.y) / s, s / 4, (z.y + y.z) / s, (z.x - x.z) / s);
			} else {
				float s = (float)Math.Sqrt (1 + z.z - x.x - y.y) * 2;
				q = new Quaternion ((z.x + x.z) / s, (z.y + y.z) / s, s / 4, (x.y - y.x) / s);
			}
			return q;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Abs (float f)
		{
			return Math.Abs (f);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}
}
