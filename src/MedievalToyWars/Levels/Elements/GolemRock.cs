/*
 * Caches its BasePiece in Awake so Golem can run that piece once the rock is activated.
 */
using peldador.NewToyWars.Levels.Elements.Pieces;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
	public class GolemRock : MonoBehaviour
	{
		private BasePiece _mPiece;
		public BasePiece Piece
		{
			get
			{
				return _mPiece;
			}
		}

		private void Awake()
		{
			this._mPiece = this.GetComponent<BasePiece>();
		}
	}
}
