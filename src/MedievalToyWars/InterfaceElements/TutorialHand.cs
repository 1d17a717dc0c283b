/*
 * Animates the alpha of a tutorial hand sprite. Each Set...Animation call records which kind is
 * running, stops the alpha animation held in mAlphaAnimation, and starts a new one through
 * CodeAnimationManager. The new animation's end is forwarded as OnHandAnimationEnded. Recover
 * restores full opacity, and destroying the object stops the current animation.
 */
using UnityEngine;
using System;

using peldador.tk2d;
using peldador.Utils;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[DisallowMultipleComponent]
	[RequireComponent(typeof(tk2dBaseSprite))]
	public class TutorialHand : MonoBehaviour
	{
		public delegate void TutorialHandHandler(TutorialHand tutorialHand);
		public event TutorialHandHandler OnHandAnimationEnded;


		tk2dBaseSprite mHandSprite;
		Tk2dSpriteAlphaAnimation mAlphaAnimation;

		/// <summary>
		/// Keeps the last kind started, even after its animation has ended.
		/// </summary>
		TutorialHandAnimation _mTutorialHandAnimation;



		public TutorialHandAnimation CurrentHandAnimation
		{
			get
			{
				return _mTutorialHandAnimation;
			}
		}

		protected virtual void Awake()
		{
			mHandSprite = GetComponent<tk2dBaseSprite>();
		}
		protected virtual void OnDestroy()
		{
			StopAllAnimations();
		}

		/// <summary>
		/// The sender is not checked, so any animation that has this handler attached raises the
		/// event.
		/// </summary>
		void OnAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			if (OnHandAnimationEnded != null)
			{
				OnHandAnimationEnded(this);
			}
		}
		protected void StopAllAnimations()
		{
			// mAlphaAnimation is not cleared here. Later calls therefore pass the last animation
			// to the manager again.
			if (mAlphaAnimation != null)
			{
				CodeAnimationManager.Instance.StopAndRemoveAnimation(mAlphaAnimation);
			}
		}

		public void SetFadingInAnimation(float time)
		{
			_mTutorialHandAnimation = TutorialHandAnimation.FadingIn;

			StopAllAnimations();

			// Fades from alpha 0 to 1 over the given time.
			mAlphaAnimation = new Tk2dSpriteAlphaAnimation(new float[] { time }, new ValueType[] { 1.0f }, 0.0f);
			mAlphaAnimation.AnimationEnded += OnAnimationEnded;

			CodeAnimationManager.Instance.ActivateAnimation(mAlphaAnimation, mHandSprite);
		}
		public void SetFadingOutAnimation(float time = 0.3f)
		{
			_mTutorialHandAnimation = TutorialHandAnimation.FadingOut;

			StopAllAnimations();

			// Fades from alpha 1 to 0, by default over 0.3 seconds.
			mAlphaAnimation = new Tk2dSpriteAlphaAnimation(new float[] { time }, new ValueType[] { 0.0f }, 1.0f);
			mAlphaAnimation.AnimationEnded += OnAnimationEnded;

			CodeAnimationManager.Instance.ActivateAnimation(mAlphaAnimation, mHandSprite);
		}
		public void SetIndicatingAnimation(float stayedTime = 0.3f, float transitionTime = 0.5f)
		{
			_mTutorialHandAnimation = TutorialHandAnimation.Indicating;

			StopAllAnimations();

			// Keyframe times with the defaults (0.3 and 0.5) are 0.3, 0.8, 1.1 and 1.6. From a
			// start value of 0, the hand stays hidden until 0.3, fades in by 0.8, holds until 1.1
			// and fades out by 1.6.
			mAlphaAnimation = new Tk2dSpriteAlphaAnimation(new float[4] { stayedTime, stayedTime + transitionTime, stayedTime * 2.0f + transitionTime, stayedTime * 2.0f + transitionTime * 2 },
				new ValueType[4] { 0.0f, 1.0f, 1.0f, 0.0f }, 0.0f, true);
			mAlphaAnimation.AnimationEnded += OnAnimationEnded;

			CodeAnimationManager.Instance.ActivateAnimation(mAlphaAnimation, mHandSprite);
		}

		public void Recover()
		{
			// White resets both tint and alpha, so this undoes any fade left behind by earlier
			// use.
			mHandSprite.color = Color.white;
		}
	}
}
