/*
 * Drives a padlock sprite. While IsShinning is true, Shine is scheduled to play the Idle clip 5
 * seconds later. Open clears that schedule, plays the Opening clip and a sound. When the animator
 * reports that the Opening clip is complete, the object deactivates itself and raises
 * OnOpeningCompleted. Disabling the object drops any pending Shine.
 */
using UnityEngine;
using System;

using peldador.Utils;
using peldador.tk2d;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	[DisallowMultipleComponent]
	public class Padlock : MonoBehaviour
	{
		public delegate void PadlockHandler(Padlock padlock);
		public event PadlockHandler OnOpeningCompleted;

		tk2dSpriteAnimator mAnimator;

		bool _mIsShinning;



		public bool IsShinning
		{
			get
			{
				return _mIsShinning;
			}

			set
			{
				_mIsShinning = value;

				if (value)
				{
					// Setting true again while already shining adds another scheduled call.
					GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, Shine, 5.0f);
				}
				else
				{
					GameTimeScheduler.RemoveAll(Shine);
				}
			}
		}

		void Awake()
		{
			mAnimator = GetComponent<tk2dSpriteAnimator>();
			// Plain assignment replaces any completion handler set elsewhere on this animator.
			mAnimator.AnimationCompleted = OnSpriteAnimationCompleted;
		}
		void OnSpriteAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			// Completions of other clips, such as Idle, are ignored.
			if (clip.name.Equals(PadlockAnimations.Opening.ToString()))
			{
				// Deactivation comes before the event, so listeners already see the padlock as
				// inactive.
				gameObject.SetActive(false);

				if (OnOpeningCompleted != null)
				{
					OnOpeningCompleted(this);
				}
			}
		}
		void Shine()
		{
			mAnimator.Play(PadlockAnimations.Idle.ToString());
		}

		public void Open()
		{
			IsShinning = false;

			mAnimator.Play(GetOpeningPadlockClip());

			SoundController.PlayLockOpenSound();
		}

		/// <summary>
		/// Lets callers wait exactly as long as the Opening clip plays.
		/// </summary>
		public float GetOpeningAnimationTime()
		{
			return GetOpeningPadlockClip().GetTotalTime();
		}
		tk2dSpriteAnimationClip GetOpeningPadlockClip()
		{
			return mAnimator.GetClipByName(PadlockAnimations.Opening.ToString());
		}

		void OnDisable()
		{
			GameTimeScheduler.RemoveAll(Shine);
		}
	}
}
