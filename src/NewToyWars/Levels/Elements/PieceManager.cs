/*
 * Runs or undoes the BasePiece components on this object and its children. A predicate can narrow
 * the pieces, and the payload can be one shared value or one built for each piece. Running finds
 * only active pieces, while undoing also includes inactive ones. Each call ends in BasePiece.Run
 * or Undo, which ignore a repeated run and an undo with no run before it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.Utils;
namespace peldador.NewToyWars.Levels.Elements
{
	[DisallowMultipleComponent()]
	public class PieceManager : MonoBehaviour
	{
		public void RunAllPieces(PieceActionPayload payload)
		{
			RunPiecesFiltering(basePiece => true, payload);
		}

		public void UndoAllPieces()
		{
			UndoPiecesFiltering(basePiece => true);
		}

		public void RunPiecesFiltering(Predicate<BasePiece> filter, PieceActionPayload payload)
		{
			foreach(var piece in FilterPieces(filter))
			{
				RunPiece(piece, payload);
			}
		}

		public void UndoPiecesFiltering(Predicate<BasePiece> filter)
		{
			// includeInactive is true because a HideablePiece deactivates its object when run;
			// without it, such pieces could never be found to undo.
			foreach (var basePiece in GetComponentsInChildren<BasePiece>(true).Where(filter.Invoke))
			{
				UndoPiece(basePiece);
			}
		}

		public void RunPiece(BasePiece piece, PieceActionPayload payload)
		{
			piece.Run(payload);
		}

		public void UndoPiece(BasePiece basePiece)
		{
			basePiece.Undo();
		}

		public void RunAllPiecesWithGenerator(Func<BasePiece, PieceActionPayload> payloadGenerator)
		{
			RunAllPiecesWithGenerator(basePiece => true, payloadGenerator);
		}

		public void RunAllPiecesWithGenerator(Predicate<BasePiece> filter, Func<BasePiece, PieceActionPayload> payloadGenerator)
		{
			// The generator is called once for each matching piece, so each piece can get its own
			// payload, such as its own explosion data.
			var filteredPieces = GetComponentsInChildren<BasePiece>().Where(filter.Invoke);

			foreach(var piece in filteredPieces)
			    RunPiece(piece, payloadGenerator(piece));
		}

		private IEnumerable<BasePiece> FilterPieces(Predicate<BasePiece> filter)
		{
			var filteredPieces = GetComponentsInChildren<BasePiece>().Where(filter.Invoke);

			foreach (var filteredPiece in filteredPieces)
				yield return filteredPiece;
		}
	}
}
