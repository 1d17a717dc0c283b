// Stand-in for the Unity engine: Quaternion, a rotation (Euler angles applied Z, then X, then Y).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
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

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// The rotation about Z, then about X, then about Y, by the given degrees.
		public static Quaternion Euler(float xDegrees, float yDegrees, float zDegrees) {
			Quaternion aboutX = AngleAxisUnit(xDegrees, 1f, 0f, 0f);
			Quaternion aboutY = AngleAxisUnit(yDegrees, 0f, 1f, 0f);
			Quaternion aboutZ = AngleAxisUnit(zDegrees, 0f, 0f, 1f);
			return aboutY * aboutX * aboutZ;
		}

		public static Quaternion Euler(Vector3 degrees) {
			return Euler(degrees.x, degrees.y, degrees.z);
		}

		public static Quaternion AngleAxis(float degrees, Vector3 axis) {
			Vector3 unit = axis.normalized;
			if (unit.sqrMagnitude == 0f) {
				return identity;
			}
			return AngleAxisUnit(degrees, unit.x, unit.y, unit.z);
		}

		private static Quaternion AngleAxisUnit(float degrees, float ax, float ay, float az) {
			double half = degrees * Math.PI / 360.0;
			float sine = (float)Math.Sin(half);
			return new Quaternion(ax * sine, ay * sine, az * sine, (float)Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion rotation) {
			float lengthSquared = rotation.x * rotation.x + rotation.y * rotation.y + rotation.z * rotation.z + rotation.w * rotation.w;
			if (lengthSquared == 0f) {
				return identity;
			}
			return new Quaternion(-rotation.x / lengthSquared, -rotation.y / lengthSquared, -rotation.z / lengthSquared, rotation.w / lengthSquared);
		}

		// Degrees in 0..360 about X, Y and Z that Euler turns back into this rotation.
		public Vector3 eulerAngles {
			get {
				float m02 = 2f * (x * z + w * y);
				float m10 = 2f * (x * y + w * z);
				float m11 = 1f - 2f * (x * x + z * z);
				float m12 = 2f * (y * z - w * x);
				float m20 = 2f * (x * z - w * y);
				float m22 = 1f - 2f * (x * x + y * y);
				float m00 = 1f - 2f * (y * y + z * z);
				double sineX = Math.Max(-1.0, Math.Min(1.0, -m12));
				double angleX = Math.Asin(sineX);
				double angleY;
				double angleZ;
				if (Math.Abs(sineX) < 0.9999) {
					angleY = Math.Atan2(m02, m22);
					angleZ = Math.Atan2(m10, m11);
				} else {
					// Looking straight up or down: Y and Z turn about the same axis, so Z is taken as 0.
					angleY = Math.Atan2(-m20, m00);
					angleZ = 0.0;
				}
				return new Vector3(ToDegrees360(angleX), ToDegrees360(angleY), ToDegrees360(angleZ));
			}
			set {
				this = Euler(value);
			}
		}

		private static float ToDegrees360(double radians) {
			double degrees = radians * 180.0 / Math.PI;
			degrees %= 360.0;
			if (degrees < 0.0) {
				degrees += 360.0;
			}
			if (degrees >= 359.9999) {
				degrees = 0.0;
			}
			return (float)degrees;
		}

		public static float Dot(Quaternion a, Quaternion b) {
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			// v' = v + w t + q x t, where t = 2 (q x v).
			Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z);
			Vector3 t = Vector3.Cross(axis, point) * 2f;
			return point + t * rotation.w + Vector3.Cross(axis, t);
		}

		// The same rotation (q and -q included) when the dot product is close to 1.
		public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(Dot(a, b)) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public bool Equals(Quaternion other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
		public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }

		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
