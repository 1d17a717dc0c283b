// Stand-in for the Unity engine: ContactPoint, one point where two colliders touch.
using System;

namespace UnityEngine
{
	public struct ContactPoint
	{
		private Vector3 mPoint;
		private Vector3 mNormal;
		private Collider mThisCollider;
		private Collider mOtherCollider;

		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider) {
			mPoint = point;
			mNormal = normal;
			mThisCollider = thisCollider;
			mOtherCollider = otherCollider;
		}

		public Vector3 point { get { return mPoint; } }

		// Points from the other collider towards this one.
		public Vector3 normal { get { return mNormal; } }

		public Collider thisCollider { get { return mThisCollider; } }
		public Collider otherCollider { get { return mOtherCollider; } }
	}
}
