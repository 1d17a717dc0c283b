/*
 * A pooled icon, with five preallocated from its prefab path. While enabled, it runs a scale
 * animation built once from constant keyframes and schedules a sprite animator shine 5 to 6
 * seconds later. Disabling stops both. Place parents the icon and positions it relative to an
 * offset.
 */
using UnityEngine;

using peldador.Utils;
using peldador.Utils.Animations;
using peldador.tk2d;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[PoolElementDescriptor(PATH, 5)]
	public class VideoLockedIcon : MonoBehaviour
	{
		const string PATH = "Prefabs/Interface/VideoLockedIcon";

		tk2dSpriteAnimator mAnimator;

		Tk2dSpriteScaleAnimation mScaleAnimation;



		void Awake()
		{
			mAnimator = GetComponent<tk2dSpriteAnimator>();

			// Built once and reused each time the icon is enabled.
			mScaleAnimation = new Tk2dSpriteScaleAnimation(
				GameConstants.VIDEO_LOCKED_INDICATOR_TIME_AND_SCALE.GetTimes(),
				GameConstants.VIDEO_LOCKED_INDICATOR_TIME_AND_SCALE.GetScales(),
				GameConstants.VIDEO_LOCKED_INDICATOR_TIME_AND_SCALE.GetFirstScale()
			);
		}
		void OnEnable()
		{
			PlayAnimation();
		}
		void OnDisable()
		{
			StopAnimations();
		}

		void PlayAnimation()
		{
			// Clearing first keeps repeated enables from stacking shines or scale animations.
			StopAnimations();

			float shineTime = 5.0f + Random.Range(0.0f, 1.0f);

			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, Shine, shineTime);
			CodeAnimationManager.Instance.ActivateAnimation(mScaleAnimation, mAnimator.Sprite);
		}
		void StopAnimations()
		{
			GameTimeScheduler.RemoveAll(Shine);
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mScaleAnimation);
		}
		void Shine()
		{
			mAnimator.Play();
		}

		public void Place(Transform parent, Vector2 offset)
		{
			Vector3 size = gameObject.GetSize();

			transform.parent = parent;
			// The icon is lifted by half its height and drawn at z -1 in front of the parent.
			// Example: height 2 and offset (1, 0) give a local position of (1, 1, -1).
			transform.localPosition = new Vector3(offset.x, offset.y + size.y / 2.0f, -1.0f);
		}
	}
}
