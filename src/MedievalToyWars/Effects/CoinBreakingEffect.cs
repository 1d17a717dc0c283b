using System;
using UnityEngine;
using peldador;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using peldador.tk2d;

namespace peldador.MedievalToyWars.Effects {
	/// <summary>
	/// The chapter coin lost with the last shot: it plays the chapter's breaking clip, fades out,
	/// then goes back to its pool through the BaseObjectDestroyMethod on the prefab (required there).
	/// </summary>
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	public class CoinBreakingEffect : MonoBehaviour {

		#region Fields

		private tk2dSpriteAnimator mSpriteAnimator;

		private Tk2dSpriteAlphaAnimation mFadeOutAnimation;

		#endregion

		#region Methods

		#region Unity Methods

		private void Awake() {
			mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
			mSpriteAnimator.AnimationCompleted = OnAnimationCompleted;

			mFadeOutAnimation = new Tk2dSpriteAlphaAnimation(new float[] { GameConstants.COIN_BREAKING_DISAPPEAR_TIME }, new ValueType[] { 0f }, 1f);
			mFadeOutAnimation.AnimationEnded += OnFadeOutAnimationEnded;
		}

		private void OnDestroy() {
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mFadeOutAnimation);
		}

		#endregion

		/// <summary>
		/// Breaks the coin of the chapter; the fade starts when the clip ends.
		/// </summary>
		public void PlayFadeout(ChapterIdentification chapterIdentification) {
			// A pooled coin comes back faded out from its last use.
			Color color = mSpriteAnimator.Sprite.color;
			color.a = 1f;
			mSpriteAnimator.Sprite.color = color;

			mSpriteAnimator.Play(ChapterDataRetriever.GetCoinBreakingAnimationName(chapterIdentification));
		}

		private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
			CodeAnimationManager.Instance.ActivateAnimation(mFadeOutAnimation, animator.Sprite);
		}

		private void OnFadeOutAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e) {
			GetComponent<BaseObjectDestroyMethod>().Destroy();
		}

		#endregion

	}

}
