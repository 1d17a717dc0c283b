/*
 * Moves a body with Rigidbody.MovePosition, which lets the physics engine carry it to the position
 * on the next physics step.
 */
using UnityEngine;

namespace peldador.Physics
{
	public class RigidBodyMover : IPhysicsMover
	{
		private Rigidbody mRigidBody;
		
		public RigidBodyMover (Rigidbody rigidBody)
		{
			mRigidBody = rigidBody;
		}
		
		public void Move(Vector3 position)
		{
			mRigidBody.MovePosition(position);
		}
	}
}
