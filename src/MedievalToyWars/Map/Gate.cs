using System;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Map;
using UnityEngine;

namespace peldador.MedievalToyWars.Map
{
	/// <summary>
	/// The gate of a group constraint on the map: the map element associated with the constraint
	/// in the MapElements database, locked by its Padlock while not visible. Freeing the constraint
	/// (MapUnlockerExtensions) makes it visible with its unlock animation pending: the padlock
	/// opens (GateAnimations.OpeningPadlock), and what the player does next is reported
	/// (UnveiledGateListener).
	/// </summary>
	public class Gate : MapElementShortcut
	{
		private const float TIME_TO_ARRIVE = 0.8f;

		[SerializeField]
		private Padlock _padlock;

		private Action mDropHangUpAction;

		private void Awake()
		{
			_padlock.OnOpeningCompleted += OnPadlockOpeningCompleted;
		}

		protected override void OnVisibilityChanged(bool isVisible)
		{
			_padlock.gameObject.SetActive(!isVisible);
		}

		protected override void OnSetStaticSprite(bool isVisible)
		{
			_padlock.gameObject.SetActive(!isVisible);
		}

		/// <summary>
		/// The gate shows locked until its padlock opens.
		/// </summary>
		public override void PrepareForPlayingMapElementAnimation(string firstAnimation)
		{
			_padlock.gameObject.SetActive(true);
		}

		/// <summary>
		/// Always returns true: the next animation waits for the padlock to finish opening.
		/// </summary>
		public override bool PlayMapElementAnimation(string animationType, Action dropHangUpAction, int remainingNumberOfActions)
		{
			Map.FocusWithVelocity(transform.position, TIME_TO_ARRIVE, null);
			mDropHangUpAction = dropHangUpAction;
			_padlock.Open();
			UnveiledGateListener.Create(MapElementsDatabase.Instance.Entries.GetAssociatedConstraint(Identification));
			return true;
		}

		public override float GetMapElementPlayTime(string animation)
		{
			return _padlock.GetOpeningAnimationTime();
		}

		private void OnPadlockOpeningCompleted(Padlock padlock)
		{
			mDropHangUpAction();
		}

		/// <summary>
		/// An open gate is only a way through: a touch on it does nothing.
		/// </summary>
		public override void OnClick()
		{
		}
	}
}
