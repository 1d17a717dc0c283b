// Stand-in for the Unity engine: Collision, what OnCollisionEnter and OnCollisionExit receive.
using System;

namespace UnityEngine
{
	public class Collision
	{
		private readonly Collider mCollider;
		private readonly ContactPoint[] mContacts;
		private readonly Vector3 mRelativeVelocity;

		internal Collision(Collider other, ContactPoint[] contacts, Vector3 relativeVelocity) {
			mCollider = other;
			mContacts = contacts;
			mRelativeVelocity = relativeVelocity;
		}

		// The other side of the contact.
		public Collider collider { get { return mCollider; } }
		public GameObject gameObject { get { return mCollider != null ? mCollider.gameObject : null; } }
		public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
		public Rigidbody rigidbody { get { return mCollider != null ? mCollider.attachedRigidbody : null; } }
		public ContactPoint[] contacts { get { return mContacts; } }

		// This body's velocity minus the other's.
		public Vector3 relativeVelocity { get { return mRelativeVelocity; } }
	}
}
