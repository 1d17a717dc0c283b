/*
 * Running swaps the sprite on this object to the serialized sprite id, and undoing restores the id
 * it had before the run.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
	[DisallowMultipleComponent()]
	public class MutablePiece : BasePiece
	{
		private tk2dBaseSprite mSprite;
		private int mOldSpriteIndex;

		[SerializeField]
		private int _spriteIndex;

		protected override void Awake ()
		{
			base.Awake();
			// The object must carry a tk2dBaseSprite, since both run and undo use it.
			mSprite = GetComponent<tk2dBaseSprite>();
		}

		public override void CustomizedUndo()
		{
			mSprite.spriteId = mOldSpriteIndex;
		}

		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			mOldSpriteIndex = mSprite.spriteId;
			mSprite.spriteId = _spriteIndex;
		}
	}
}
