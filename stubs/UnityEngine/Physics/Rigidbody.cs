// Stand-in for the Unity engine: Rigidbody, a body that Physics.Simulate moves by gravity, forces and velocity.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private float mMass = 1f;
		private Vector3 mAcceleration = Vector3.zero;
		private Vector3 mAngularAcceleration = Vector3.zero;
		private bool mHasPendingPosition;
		private Vector3 mPendingPosition;

		public Vector3 velocity { get; set; }

		// Radians per second about each axis.
		public Vector3 angularVelocity { get; set; }

		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public RigidbodyConstraints constraints { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }

		public float mass {
			get { return mMass; }
			set { mMass = Math.Max(value, 1e-7f); }
		}

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation {
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		// Force and Acceleration act over the next fixed step; Impulse and VelocityChange change the velocity at once.
		public void AddForce(Vector3 force, ForceMode mode) {
			switch (mode) {
				case ForceMode.Force:
					mAcceleration += force / mMass;
					break;
				case ForceMode.Acceleration:
					mAcceleration += force;
					break;
				case ForceMode.Impulse:
					velocity += force / mMass;
					break;
				case ForceMode.VelocityChange:
					velocity += force;
					break;
			}
		}

		public void AddForce(Vector3 force) {
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(float x, float y, float z) {
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		// Pushes away from the explosion centre (moved down by upwardsModifier), full at the centre and fading
		// to nothing at radius; a radius of 0 pushes at full force at any distance.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
			Vector3 centre = transform.position;
			Collider collider = GetComponent<Collider>();
			if (collider != null) {
				centre = collider.bounds.center;
			}
			float distance = (centre - explosionPosition).magnitude;
			if (explosionRadius > 0f && distance > explosionRadius) {
				return;
			}
			Vector3 origin = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
			Vector3 direction = (centre - origin).normalized;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce(direction * (explosionForce * falloff), mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}

		// The body's inertia is taken as its mass about every axis.
		public void AddTorque(Vector3 torque, ForceMode mode) {
			switch (mode) {
				case ForceMode.Force:
					mAngularAcceleration += torque / mMass;
					break;
				case ForceMode.Acceleration:
					mAngularAcceleration += torque;
					break;
				case ForceMode.Impulse:
					angularVelocity += torque / mMass;
					break;
				case ForceMode.VelocityChange:
					angularVelocity += torque;
					break;
			}
		}

		public void AddTorque(Vector3 torque) {
			AddTorque(torque, ForceMode.Force);
		}

		// Takes effect at the next fixed step.
		public void MovePosition(Vector3 position) {
			mPendingPosition = position;
			mHasPendingPosition = true;
		}

		// One fixed step of this body: gravity, accumulated forces, drag, constraints, then the move.
		internal void Step(float dt, Vector3 gravity) {
			if (mHasPendingPosition) {
				mHasPendingPosition = false;
				transform.position = mPendingPosition;
			}
			if (isKinematic) {
				mAcceleration = Vector3.zero;
				mAngularAcceleration = Vector3.zero;
				return;
			}

			Vector3 linear = velocity + mAcceleration * dt;
			if (useGravity) {
				linear += gravity * dt;
			}
			linear *= Math.Max(0f, 1f - drag * dt);
			linear = Freeze(linear, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
			velocity = linear;

			Vector3 angular = angularVelocity + mAngularAcceleration * dt;
			angular *= Math.Max(0f, 1f - angularDrag * dt);
			angular = Freeze(angular, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
			angularVelocity = angular;

			mAcceleration = Vector3.zero;
			mAngularAcceleration = Vector3.zero;

			if (linear.sqrMagnitude > 0f) {
				transform.position = transform.position + linear * dt;
			}
			float radiansPerSecond = angular.magnitude;
			if (radiansPerSecond > 0f) {
				Quaternion turn = Quaternion.AngleAxis(radiansPerSecond * dt * Mathf.Rad2Deg, angular);
				transform.rotation = turn * transform.rotation;
			}
		}

		private Vector3 Freeze(Vector3 value, RigidbodyConstraints freezeX, RigidbodyConstraints freezeY, RigidbodyConstraints freezeZ) {
			if ((constraints & freezeX) != 0) {
				value.x = 0f;
			}
			if ((constraints & freezeY) != 0) {
				value.y = 0f;
			}
			if ((constraints & freezeZ) != 0) {
				value.z = 0f;
			}
			return value;
		}
	}
}
