// Stand-in for the Unity engine: Collider, a shape that physics queries and contacts find.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		private bool mEnabled = true;

		// Disabled colliders are left out of queries and contacts.
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		public bool isTrigger { get; set; }

		// The Rigidbody on this GameObject or the nearest parent that has one, else null.
		public Rigidbody attachedRigidbody {
			get {
				Transform current = transform;
				while (current != null) {
					Rigidbody body = current.GetComponent<Rigidbody>();
					if (body != null) {
						return body;
					}
					current = current.parent;
				}
				return null;
			}
		}

		// A plain collider takes the unit box around its transform, scaled by the world scale.
		public virtual Bounds bounds {
			get {
				return WorldBox(Vector3.zero, Vector3.one);
			}
		}

		// The world axis-aligned box holding a local box moved through the transform.
		internal Bounds WorldBox(Vector3 localCenter, Vector3 localSize) {
			Vector3 half = localSize * 0.5f;
			Bounds box = new Bounds(transform.TransformPoint(localCenter), Vector3.zero);
			for (int corner = 0; corner < 8; corner++) {
				Vector3 offset = new Vector3(
					(corner & 1) == 0 ? -half.x : half.x,
					(corner & 2) == 0 ? -half.y : half.y,
					(corner & 4) == 0 ? -half.z : half.z);
				box.Encapsulate(transform.TransformPoint(localCenter + offset));
			}
			return box;
		}

		// Counted by queries and contacts: not destroyed, enabled, on a GameObject active in the hierarchy.
		internal bool IsLive {
			get {
				return this != null && mEnabled && gameObject != null && gameObject.activeInHierarchy;
			}
		}

		// The point where a ray meets this collider's box, within maxDistance.
		// As in the engine, a ray that starts inside the box does not hit it.
		internal bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit) {
			hit = new RaycastHit();
			Bounds box = bounds;
			if (IsStrictlyInside(box, origin)) {
				return false;
			}
			float distance;
			if (!box.IntersectSegment(origin, direction, maxDistance, out distance)) {
				return false;
			}
			Vector3 point = origin + direction * distance;
			hit = new RaycastHit(this, point, FaceNormal(box, point), distance);
			return true;
		}

		private static bool IsStrictlyInside(Bounds box, Vector3 point) {
			Vector3 low = box.min;
			Vector3 high = box.max;
			return point.x > low.x && point.x < high.x
				&& point.y > low.y && point.y < high.y
				&& point.z > low.z && point.z < high.z;
		}

		// The outward normal of the box face nearest to a point on its surface.
		internal static Vector3 FaceNormal(Bounds box, Vector3 point) {
			Vector3 low = box.min;
			Vector3 high = box.max;
			Vector3 normal = Vector3.zero;
			float best = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++) {
				float toLow = Math.Abs(point[axis] - low[axis]);
				float toHigh = Math.Abs(point[axis] - high[axis]);
				if (toLow < best) {
					best = toLow;
					normal = Vector3.zero;
					normal[axis] = -1f;
				}
				if (toHigh < best) {
					best = toHigh;
					normal = Vector3.zero;
					normal[axis] = 1f;
				}
			}
			return normal;
		}
	}
}
