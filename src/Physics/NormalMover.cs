/*
 * Moves an object by setting its transform position directly, so the change takes effect
 * immediately.
 */
using UnityEngine;

namespace peldador.Physics
{
	public class NormalMover : IPhysicsMover
	{
		private GameObject mGameObject;
		
		public NormalMover (GameObject gameObject)
		{
			mGameObject = gameObject;
		}
		
		public void Move(Vector3 position)
		{
			mGameObject.transform.position = position;
		}
	}
}
