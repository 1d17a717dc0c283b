/*
 * Running hides the piece by deactivating its object, and undoing shows it again; PieceManager's
 * undo includes inactive children, so this piece is still found.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
	[DisallowMultipleComponent()]
	public class HideablePiece : BasePiece
	{
		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			gameObject.SetActive(false);
		}

		public override void CustomizedUndo()
		{
			gameObject.SetActive(true);
		}	
	}
}
