/*
 * Hides the aura on Awake by collapsing its scale to zero. The first Show call plays a sound and
 * runs a scale animation that starts from zero, grows past the original x and y scale by a
 * constant multiplier and settles back at the original scale. When that animation ends, Update
 * starts turning the aura slowly around z. mIsShowing makes Show act only once.
 */
using UnityEngine;
using System;

using peldador.Utils.Animations;
using peldador.Utils;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[DisallowMultipleComponent]
	public class OuterAura : MonoBehaviour
	{
		bool mIsRotating;
		bool mIsShowing;

		Vector3 mOriginalScale;



		void Awake()
		{
			mOriginalScale = transform.localScale;

			// Vector2.zero converts to a Vector3 with z also zero, so the aura is fully hidden
			// until Show runs.
			transform.localScale = Vector2.zero;
		}
		public void Show()
		{
			if (!mIsShowing)
			{
				SoundController.PlayAuraSound();

				mIsShowing = true;

				GameobjectAbsoluteScaleAnimation simpleScaleAnimation = new GameobjectAbsoluteScaleAnimation(GameConstants.OUTER_AURA_SCALE_ANIMATION_TIMES,
					new ValueType[] { new Vector3(mOriginalScale.x * GameConstants.OUTER_AURA_MAXIMUM_SCALE_MULTIPLIER, mOriginalScale.y * GameConstants.OUTER_AURA_MAXIMUM_SCALE_MULTIPLIER, mOriginalScale.z), mOriginalScale },
					Vector3.zero);
				simpleScaleAnimation.AnimationEnded += ScaleAnimationEnded;

				CodeAnimationManager.Instance.ActivateAnimation(simpleScaleAnimation, gameObject);
			}
		}
		void ScaleAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			mIsRotating = true;
		}

		void Update()
		{
			if (mIsRotating)
			{
				float z = transform.localRotation.eulerAngles.z;
				// Turns at 10 degrees per second of game time.
				z += 10.0f * Time.deltaTime;
				transform.localRotation = Quaternion.Euler(new Vector3(0, 0, z));
			}
		}
	}
}
