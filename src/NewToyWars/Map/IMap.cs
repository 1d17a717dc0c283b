/*
 * Map contract that moves its focus to a global position, either at once or over a given time with
 * an optional arrival callback. It also indexes element and level shortcuts by their
 * identification.
 */
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using System;
using UnityEngine;

namespace peldador.NewToyWars.Map {
	/// <summary>
	/// Identifies a Map.
	/// </summary>
	public interface IMap {
		void Focus(Vector3 globalPosition);
		void FocusWithVelocity(Vector3 globalPosition, float timeToArrive, Action onArriveAction = null);

		MapElementShortcut this[MapElementIdentification mapElementIdentification] { get; }
		LevelShortcut this[LevelIdentification levelIdentification] { get; }
	}
}
