/*
 * A flying character that starts its default animation at random times, rebuilds its colliders on
 * tagged frames and turns its sprite with its movement. On explode it plays a dying clip and
 * sound; on kill it spawns a weak explosion plus an arcane effect.
 */
using System;
using peldador.MedievalToyWars.Effects;
using peldador.Utils;
using UnityEngine;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Elements;
using peldador.tk2d;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(RandomTimeActionMaker))]
	[RequireComponent(typeof(tk2dSpriteAnimator))]
    [RequireComponent(typeof(Tk2dAdvancedColliderBuilder))]
    public class Beholder : FlyingCharacter
    {
        private const string CHANGE_COLLIDER_TRIGGER_EVENT = "CHANGE_COLLIDER";

        private tk2dSpriteAnimator mSpriteAnimator;
        private Tk2dAdvancedColliderBuilder mAdvancedColliderBuilder;

		protected override void Awake()
		{
			base.Awake();

			mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
            mSpriteAnimator.AnimationEventTriggered = OnAnimationEventTriggered;

			var randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
			randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;

            mAdvancedColliderBuilder = GetComponent<Tk2dAdvancedColliderBuilder>();
		}

        private void OnAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex)
        {
            // Only frames whose event info is CHANGE_COLLIDER rebuild the colliders to match the
            // current sprite.
            if(clip.frames[frameIndex].eventInfo.Equals(CHANGE_COLLIDER_TRIGGER_EVENT))
            {
                mAdvancedColliderBuilder.RefreshAdvancedColliders();
            }
        }
        
        private void PlayStartAnimation()
		{
			mSpriteAnimator.Play();
		}

        protected override void OnExplode(Vector3 contactPoint)
        {
			mSpriteAnimator.Play(BeholderAnimations.Dying.ToString());
            SoundController.PlayDeathSound(this);
        }

        protected override void OnKill(Vector3 contactPoint)
        {
            ExplosionEffect explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
            explosion.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));

            // The arcane effect comes from the pool and is parented like the explosion. It sits at
            // z - 2, one unit past the explosion's z - 1, so the two lie at different depths.
            ArcaneEffect firstArcaneMagic = PoolManager.Instance.PopWithoutPoolElement<ArcaneEffect>();
            firstArcaneMagic.transform.parent = transform.parent;
            firstArcaneMagic.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 2));
            SoundController.PlayArcaneExplosionSound();
		}

		protected override void OnTurn(LinearMovementWay newWay)
		{
			// Flips at once on each turn: flipped on X exactly when the new way is ToMaximum.
			transform.Flip(Coordinate3D.X, newWay == LinearMovementWay.ToMaximum);
		}

    }
}
