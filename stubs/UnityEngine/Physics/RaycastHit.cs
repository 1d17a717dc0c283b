// Stand-in for the Unity engine: RaycastHit, where a ray met a collider.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		private Collider mCollider;
		private Vector3 mPoint;
		private Vector3 mNormal;
		private float mDistance;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance) {
			mCollider = collider;
			mPoint = point;
			mNormal = normal;
			mDistance = distance;
		}

		public Collider collider { get { return mCollider; } }
		public Vector3 point { get { return mPoint; } set { mPoint = value; } }
		public Vector3 normal { get { return mNormal; } set { mNormal = value; } }
		public float distance { get { return mDistance; } set { mDistance = value; } }
		/// <summary>
		/// The collider's own transform here; Unity gives the attached rigidbody's transform when
		/// one exists.
		/// </summary>
		public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
		public Rigidbody rigidbody { get { return mCollider != null ? mCollider.attachedRigidbody : null; } }
	}
}
