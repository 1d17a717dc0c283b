using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using peldador.Utils;

namespace peldador.NewToyWars.Map
{

	/// <summary>
	/// Plays a queue of actions in order, waiting between items, and raises OnFinish when the queue
	/// is drained or playback is interrupted.
	/// </summary>
	public class AnimationPlayer
	{
		/// <summary>
		/// Handler de executado sempre que uma animação for iniciada
		/// </summary>
		/// <param name="playActionContainer">Dados da animação que foi iniciada</param>
		public delegate void AnimationPlayerItemHandler(AnimationPlayer animationPlayer, BasePlayActionContainer playActionContainer);

		public delegate void AnimationPlayerHandler (AnimationPlayer animationPlayer);
		
		/// <summary>
		/// Dispara quando terminou de reproduzir as animações
		/// </summary>
		public event AnimationPlayerHandler OnFinish;
		/// <summary>
		/// Método executado sempre que uma animação for iniciada
		/// </summary>
		public event AnimationPlayerItemHandler OnPlayItem;
		
		/// <summary>
		/// Retorna true caso esse objeto esteja tocando alguma animação
		/// </summary>
		public bool IsPlayingAnimations
		{
			get { return _mIsPlayingAnimations; }
		}
		
		private bool _mIsPlayingAnimations = false;
		private Queue<BasePlayActionContainer> mActionsToPlayQueue;
		private BasePlayActionContainer mActualAction;
		
		public AnimationPlayer (Queue<BasePlayActionContainer> queue)
		{
			this.mActionsToPlayQueue = queue;
		}
		
		public void Play()
		{
			_mIsPlayingAnimations = true;
			PlayNextLevelAction ();
		}
		
		/// <summary>
		/// Raises OnFinish right away and cancels any pending scheduled step.
		/// </summary>
		public void Interrupt()
		{
			Finish ();
			GameTimeScheduler.RemoveAll (PlayNextLevelAction);
		}
		
		private void Finish ()
		{
			_mIsPlayingAnimations = false;
			
			if (OnFinish != null) {
				OnFinish (this);
			}
		}
		
		private void PlayNextLevelAction ()
		{
			
			if (mActionsToPlayQueue.Count > 0) {
				
				BasePlayActionContainer playAction = mActionsToPlayQueue.Dequeue ();
				
				mActualAction = playAction;
				
				// Handed to the running action; when called it schedules the next item, or
				// finishes if the queue is empty.
				Action dropHangUpAction = delegate {
					if (!_mIsPlayingAnimations)
					{
						return;
					}
					if (!TryScheduleNextItem ())
					{
						Finish ();
					}
				};
				
				// True means the action plays and will call dropHangUpAction itself, so this call
				// stops here.
				bool canPlayAnimation = playAction.Run (dropHangUpAction, mActionsToPlayQueue.Count);
				
				if (canPlayAnimation) {
					return;
				}
				
				// An action that did not play still raises OnPlayItem and schedules the next item
				// after its delay.
				TryScheduleNextItem();
				
			}
			
			// Covers an empty queue on Play and a skipped last item; both end playback at once.
			if (mActionsToPlayQueue.Count == 0) {
				Finish ();
			}
		}
		
		private bool TryScheduleNextItem()
		{
			
			if (OnPlayItem != null) {
				OnPlayItem (this, mActualAction);
			}
			
			if (mActionsToPlayQueue.Count > 0) {
				// The next item starts after the current action's SecondsToPlayNextAnimation.
				GameTimeScheduler.Schedule (GameTimeScheduler.ScheduleType.Normal, PlayNextLevelAction, 1 ,mActualAction.SecondsToPlayNextAnimation);
				return true;
			}
			
			return false;
		}

	}
}
