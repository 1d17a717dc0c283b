/*
 * A piece that a run launches with an explosion force and an undo puts back. Its Rigidbody is
 * kinematic until the run, destroyed on undo and added again by the next run.
 */
using UnityEngine;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
namespace peldador.NewToyWars.Levels.Elements.Pieces
{
	[DisallowMultipleComponent()]
	public class FlyingPiece : BasePiece
	{
		private Vector3 mOriginalPosition;

		protected override void Awake ()
		{
			// Kinematic, so physics leaves the piece where it is until it is run.
			gameObject.AddComponent<Rigidbody>();
			GetComponent<Rigidbody>().isKinematic = true;
			base.Awake();
		}

		public override void CustomizedUndo ()
		{
			Destroy(GetComponent<Rigidbody>());
			transform.position = mOriginalPosition;
		}

		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			// Remembered so CustomizedUndo can return the piece to where this run started.
			mOriginalPosition = transform.position;
			var explosionData = actionPayload.ExplosionData;
			// Undo destroys the Rigidbody, so a later run has to add a new one.
			if (GetComponent<Rigidbody>() == null) gameObject.AddComponent<Rigidbody>();

			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().mass = actionPayload.Mass;
			// Set2DMode comes from peldador.Utils and is applied before the force.
			GetComponent<Rigidbody>().Set2DMode();
			GetComponent<Rigidbody>().AddExplosionForce(explosionData.Force, explosionData.Position, explosionData.Radius, explosionData.UpwardsModifier, explosionData.Mode);
		}
	}
}
