/*
 * Base for reversible pieces: Run applies the subclass effect and Undo reverts it. A single flag
 * makes the two alternate, so a second Run, or an Undo with no Run before it, does nothing.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
	public abstract class BasePiece : MonoBehaviour
	{
		private bool mAlreadyRunning;

		protected virtual void Awake ()
		{
			mAlreadyRunning = false;
		}

		public void Undo ()
		{
			if (mAlreadyRunning)
			{
				mAlreadyRunning = false;
				CustomizedUndo();
			}
		}

		public void Run (PieceActionPayload actionPayload)
		{
			if (!mAlreadyRunning)
			{
				// Set before the subclass call, so a nested Run from inside CustomizedRun is
				// ignored.
				mAlreadyRunning = true;
				CustomizedRun(actionPayload);
			}
		}

		public abstract void CustomizedRun(PieceActionPayload actionPayload);
		public abstract void CustomizedUndo ();
	}
}
