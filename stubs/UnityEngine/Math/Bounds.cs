// Stand-in for the Unity engine: Bounds, an axis-aligned 3D box.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds : IEquatable<Bounds>
	{
		private Vector3 mCenter;
		private Vector3 mExtents;

		public Bounds(Vector3 center, Vector3 size) {
			mCenter = center;
			mExtents = size * 0.5f;
		}

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 extents { get { return mExtents; } set { mExtents = value; } }
		public Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
		public Vector3 min { get { return mCenter - mExtents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return mCenter + mExtents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 newMin, Vector3 newMax) {
			mExtents = (newMax - newMin) * 0.5f;
			mCenter = newMin + mExtents;
		}

		public bool Contains(Vector3 point) {
			Vector3 low = min;
			Vector3 high = max;
			return point.x >= low.x && point.x <= high.x
				&& point.y >= low.y && point.y <= high.y
				&& point.z >= low.z && point.z <= high.z;
		}

		// True when the boxes overlap or touch.
		public bool Intersects(Bounds other) {
			Vector3 low = min;
			Vector3 high = max;
			Vector3 otherLow = other.min;
			Vector3 otherHigh = other.max;
			return low.x <= otherHigh.x && high.x >= otherLow.x
				&& low.y <= otherHigh.y && high.y >= otherLow.y
				&& low.z <= otherHigh.z && high.z >= otherLow.z;
		}

		public void Encapsulate(Vector3 point) {
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds other) {
			Encapsulate(other.min);
			Encapsulate(other.max);
		}

		public Vector3 ClosestPoint(Vector3 point) {
			Vector3 low = min;
			Vector3 high = max;
			return new Vector3(
				Mathf.Clamp(point.x, low.x, high.x),
				Mathf.Clamp(point.y, low.y, high.y),
				Mathf.Clamp(point.z, low.z, high.z));
		}

		public float SqrDistance(Vector3 point) {
			return (ClosestPoint(point) - point).sqrMagnitude;
		}

		// Slab test of origin + direction * t for t in 0..maxDistance.
		internal bool IntersectSegment(Vector3 origin, Vector3 direction, float maxDistance, out float distance) {
			Vector3 low = min;
			Vector3 high = max;
			double near = 0.0;
			double far = maxDistance;
			for (int axis = 0; axis < 3; axis++) {
				double start = origin[axis];
				double step = direction[axis];
				if (Math.Abs(step) < 1e-12) {
					if (start < low[axis] || start > high[axis]) {
						distance = 0f;
						return false;
					}
					continue;
				}
				double t1 = (low[axis] - start) / step;
				double t2 = (high[axis] - start) / step;
				if (t1 > t2) {
					double swap = t1;
					t1 = t2;
					t2 = swap;
				}
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
				if (near > far) {
					distance = 0f;
					return false;
				}
			}
			distance = (float)near;
			return true;
		}

		public static bool operator ==(Bounds a, Bounds b) { return a.mCenter == b.mCenter && a.mExtents == b.mExtents; }
		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }

		public bool Equals(Bounds other) { return mCenter.Equals(other.mCenter) && mExtents.Equals(other.mExtents); }
		public override bool Equals(object other) { return other is Bounds && Equals((Bounds)other); }
		public override int GetHashCode() { return HashCode.Combine(mCenter, mExtents); }

		public override string ToString() {
			return "Center: " + mCenter + ", Extents: " + mExtents;
		}
	}
}
