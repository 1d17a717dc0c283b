/*
 * Extends the flying piece with spin: the run also records the rotation and applies the payload's
 * torque, and the undo restores that rotation as well as the position.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
	[DisallowMultipleComponent()]
	public class FlyingRotationPiece : FlyingPiece
	{
		private Quaternion mOldRotation;

		public override void CustomizedUndo()
		{
			transform.rotation = mOldRotation;
			base.CustomizedUndo();
		}

		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			mOldRotation = transform.rotation;
			base.CustomizedRun(actionPayload);
			// Called after base.CustomizedRun, which ensures there is a non-kinematic Rigidbody
			// for the torque to act on.
			GetComponent<Rigidbody>().AddTorque(actionPayload.TorqueData);
		}
	}
}
