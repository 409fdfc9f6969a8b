// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Vector3, a 3D vector or point.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		// Unity's tolerance: two vectors are == when the squared length of their difference is below 1e-10.
		public const float kEpsilon = 0.00001f;

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		// z is 0.
		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			this.z = 0f;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		// A copy with length 1, or zero when the vector is too small to normalize.
		public Vector3 normalized { get { return Normalize(this); } }

		public static Vector3 Normalize(Vector3 value)
		{
			float m = value.magnitude;
			if (m > kEpsilon) return value / m;
			return zero;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static float Dot(Vector3 lhs, Vector3 rhs)
		{
			return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
		}

		public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(
				lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.x * rhs.y - lhs.y * rhs.x);
		}

		// Component-wise product.
		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		// Linear interpolation; t is clamped to [0, 1].
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		// Spherical interpolation: a and b are taken as directions; the direction turns by the angle
		// between them and the length is interpolated linearly between their lengths. t is clamped to
		// [0, 1]; t = 0 gives a and t = 1 gives b.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			if (t == 0f) return a;
			if (t == 1f) return b;
			double la = a.magnitude;
			double lb = b.magnitude;
			if (la < kEpsilon || lb < kEpsilon) return Lerp(a, b, t);
			double ax = a.x / la, ay = a.y / la, az = a.z / la;
			double bx = b.x / lb, by = b.y / lb, bz = b.z / lb;
			double dot = ax * bx + ay * by + az * bz;
			if (dot > 1.0) dot = 1.0;
			if (dot < -1.0) dot = -1.0;
			double theta = Math.Acos(dot);
			double len = la + (lb - la) * t;
			double rx, ry, rz;
			if (theta < 1e-6)
			{
				// Same direction: plain interpolation of the directions.
				rx = ax + (bx - ax) * t; ry = ay + (by - ay) * t; rz = az + (bz - az) * t;
			}
			else if (Math.PI - theta < 1e-6)
			{
				// Opposite directions: turn a about any axis perpendicular to it.
				Vector3 axis = Cross(new Vector3((float)ax, (float)ay, (float)az), right);
				if (axis.sqrMagnitude < 1e-6f) axis = Cross(new Vector3((float)ax, (float)ay, (float)az), up);
				axis = axis.normalized;
				Vector3 turned = Quaternion.AngleAxis((float)(theta * t * 180.0 / Math.PI), axis) * new Vector3((float)ax, (float)ay, (float)az);
				rx = turned.x; ry = turned.y; rz = turned.z;
			}
			else
			{
				double s = Math.Sin(theta);
				double wa = Math.Sin((1.0 - t) * theta) / s;
				double wb = Math.Sin(t * theta) / s;
				rx = wa * ax + wb * bx; ry = wa * ay + wb * by; rz = wa * az + wb * bz;
			}
			double rl = Math.Sqrt(rx * rx + ry * ry + rz * rz);
			if (rl > 0) { rx /= rl; ry /= rl; rz /= rl; }
			return new Vector3((float)(rx * len), (float)(ry * len), (float)(rz * len));
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 lhs, Vector3 rhs)
		{
			float dx = lhs.x - rhs.x;
			float dy = lhs.y - rhs.y;
			float dz = lhs.z - rhs.z;
			return dx * dx + dy * dy + dz * dz < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector3 lhs, Vector3 rhs)
		{
			return !(lhs == rhs);
		}

		// Exact comparison, as Unity's Equals (== is the tolerant one).
		public override bool Equals(object other)
		{
			if (!(other is Vector3)) return false;
			return Equals((Vector3)other);
		}

		public bool Equals(Vector3 other)
		{
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
