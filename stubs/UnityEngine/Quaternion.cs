// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Quaternion, a rotation.
// Euler angles follow Unity's convention: a rotation of z degrees about the z axis, then x about the x axis,
// then y about the y axis (q = qy * qx * qz); eulerAngles gives each angle in [0, 360).
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		// Unity's tolerance: two rotations are == when their dot product exceeds 1 - kEpsilon.
		public const float kEpsilon = 0.000001f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
			set { this = Euler(value); }
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			double d2r = Math.PI / 180.0;
			double hx = x * d2r * 0.5, hy = y * d2r * 0.5, hz = z * d2r * 0.5;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			// qy * qx * qz, expanded.
			double qw = cy * cx * cz + sy * sx * sz;
			double qx = cy * sx * cz + sy * cx * sz;
			double qy = sy * cx * cz - cy * sx * sz;
			double qz = cy * cx * sz - sy * sx * cz;
			return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// A rotation of angle degrees about axis (any length but zero; a zero axis gives identity).
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double len = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
			if (len < 1e-12) return identity;
			double half = angle * (Math.PI / 180.0) * 0.5;
			double s = Math.Sin(half) / len;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			double n = (double)rotation.x * rotation.x + (double)rotation.y * rotation.y + (double)rotation.z * rotation.z + (double)rotation.w * rotation.w;
			if (n < 1e-20) return identity;
			return new Quaternion((float)(-rotation.x / n), (float)(-rotation.y / n), (float)(-rotation.z / n), (float)(rotation.w / n));
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		// lhs * rhs: rotate by rhs first, then by lhs.
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		// Rotates the point by the rotation.
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			double qx = rotation.x, qy = rotation.y, qz = rotation.z, qw = rotation.w;
			double xx = qx * qx * 2, yy = qy * qy * 2, zz = qz * qz * 2;
			double xy = qx * qy * 2, xz = qx * qz * 2, yz = qy * qz * 2;
			double wx = qw * qx * 2, wy = qw * qy * 2, wz = qw * qz * 2;
			double px = point.x, py = point.y, pz = point.z;
			return new Vector3(
				(float)((1 - (yy + zz)) * px + (xy - wz) * py + (xz + wy) * pz),
				(float)((xy + wz) * px + (1 - (xx + zz)) * py + (yz - wx) * pz),
				(float)((xz - wy) * px + (yz + wx) * py + (1 - (xx + yy)) * pz));
		}

		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return Dot(lhs, rhs) > 1f - kEpsilon;
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		// Angles in degrees, each in [0, 360), for the order z, then x, then y.
		static Vector3 ToEuler(Quaternion q)
		{
			double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
			double n = qx * qx + qy * qy + qz * qz + qw * qw;
			if (n < 1e-20) return Vector3.zero;
			double s = 2.0 / n;
			double m00 = 1 - s * (qy * qy + qz * qz);
			double m01 = s * (qx * qy - qw * qz);
			double m02 = s * (qx * qz + qw * qy);
			double m10 = s * (qx * qy + qw * qz);
			double m11 = 1 - s * (qx * qx + qz * qz);
			double m12 = s * (qy * qz - qw * qx);
			double m22 = 1 - s * (qx * qx + qy * qy);
			double sinX = -m12;
			if (sinX > 1) sinX = 1;
			if (sinX < -1) sinX = -1;
			double ex, ey, ez;
			if (Math.Abs(sinX) > 0.999999)
			{
				// Looking straight up or down: z and y turn about the same axis, so z is taken as 0.
				ex = sinX > 0 ? Math.PI / 2 : -Math.PI / 2;
				ez = 0;
				ey = sinX > 0 ? Math.Atan2(m01, m00) : Math.Atan2(-m01, m00);
			}
			else
			{
				ex = Math.Asin(sinX);
				ey = Math.Atan2(m02, m22);
				ez = Math.Atan2(m10, m11);
			}
			double r2d = 180.0 / Math.PI;
			return new Vector3(Wrap360(ex * r2d), Wrap360(ey * r2d), Wrap360(ez * r2d));
		}

		static float Wrap360(double degrees)
		{
			double d = degrees % 360.0;
			if (d < 0) d += 360.0;
			if (d == 0) d = 0; // no -0
			float f = (float)d;
			if (f >= 360f) f -= 360f;
			return f;
		}

		// Exact comparison, as Unity's Equals (== is the tolerant one).
		public override bool Equals(object other)
		{
			if (!(other is Quaternion)) return false;
			return Equals((Quaternion)other);
		}

		public bool Equals(Quaternion other)
		{
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
