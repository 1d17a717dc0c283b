/*
 * A flying crow whose default animation starts at random times and whose colliders are rebuilt on
 * frames tagged CHANGE_COLLIDER. A turn plays a turning clip. Only when that clip completes does
 * the crow return to the flying loop and flip its sprite toward its current way. On explode it
 * plays the dying clip, sets its facing, releases a feather effect and plays its death sound; on
 * kill it spawns a weak explosion.
 */
using System;
using peldador.MedievalToyWars.Effects;
using peldador.Utils;
using UnityEngine;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Elements;
using peldador.tk2d;
using peldador.NewToyWars.Movements;
using peldador.NewToyWars.Levels.Elements.Pieces;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    [RequireComponent(typeof(Tk2dAdvancedColliderBuilder))]
    [RequireComponent(typeof(RandomTimeActionMaker))]
    public class Crow : FlyingCharacter
    {
        private const string CHANGE_COLLIDER_TRIGGER_INFO = "CHANGE_COLLIDER";

        private tk2dSpriteAnimator mSpriteAnimator;
        private Tk2dAdvancedColliderBuilder mAdvancedColliderBuilder;

        protected override void Awake()
        {
            base.Awake();

			mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
			mSpriteAnimator.AnimationCompleted = OnAnimationCompleted;
			mSpriteAnimator.AnimationEventTriggered = OnAnimationEventTriggered;

			var randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
			randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;

            mAdvancedColliderBuilder = GetComponent<Tk2dAdvancedColliderBuilder>();
		}

		private void PlayStartAnimation()
		{
			mSpriteAnimator.Play();
		}

		private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			// The end of any other clip is ignored. Only the end of Turning resumes Flying and
			// applies the flip, so the sprite changes side after the turn animation.
			if (clip.name == CrowAnimations.Turning.ToString())
			{
				mSpriteAnimator.Play(CrowAnimations.Flying.ToString());
                SetSpriteFlip();
			}
		}

       private void OnAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex)
        {
            if(clip.frames[frameIndex].eventInfo.Equals(CHANGE_COLLIDER_TRIGGER_INFO))
            {
                mAdvancedColliderBuilder.RefreshAdvancedColliders();
            }
        }

        protected override void OnExplode(Vector3 contactPoint)
        {
            mSpriteAnimator.Play(CrowAnimations.Dying.ToString());

            // Facing is applied here too, since otherwise the flip only happens when a Turning
            // clip completes.
            SetSpriteFlip();

            // The feather effect comes from the pool, is parented to the crow's parent and is
            // placed one unit lower on z than the contact point.
            FeatherCrowEffect explosion = PoolManager.Instance.PopWithoutPoolElement<FeatherCrowEffect>();
            explosion.transform.parent = transform.parent;
            explosion.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));

            SoundController.PlayDeathSound(this);
        }

        protected override void OnKill(Vector3 contactPoint)
        {
            ExplosionEffect explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
            explosion.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));
        }

		protected override void OnTurn(LinearMovementWay newWay)
		{
			// The sprite is not flipped here; OnAnimationCompleted flips it once Turning finishes.
			mSpriteAnimator.Play(CrowAnimations.Turning.ToString());
		}

        private void SetSpriteFlip()
        {
            if ((Movement is LimitedLineMovement))
            {
                var movement = (LimitedLineMovement)Movement;

                // A vertical LinearMovement keeps its facing; horizontal linear movement and other
                // limited line movement flip on X toward the current way.
                if (!(Movement is LinearMovement) || ((LinearMovement)Movement).Direction == LinearMovementDirection.Horizontal)
                {
                    transform.Flip(Coordinate3D.X, movement.CurrentWay == LinearMovementWay.ToMaximum);
                }
            }
        }
    }
}
