/*
 * A flying enemy with three behaviours: its sprite animation starts when a random-time component
 * fires, it rebuilds its collision shape whenever a frame of the playing clip carries a marker
 * event, and it dies with a dying clip, a weak explosion and an arcane effect. Awake sets up the
 * animator callback and the random-time action and caches the collider builder. The
 * FlyingCharacter base then calls OnExplode, OnKill and OnTurn.
 */
using peldador.Utils;
using peldador.NewToyWars;
using peldador.tk2d;
using peldador.NewToyWars.Levels.Elements;
using peldador.MedievalToyWars.Effects;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(RandomTimeActionMaker))]
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    [RequireComponent(typeof(Tk2dAdvancedColliderBuilder))]
    public class GreyDwarfStatue : FlyingCharacter
    {
        /// <summary>
        /// Marker string carried in a frame's eventInfo. When the animator reaches such a frame,
        /// the advanced colliders are rebuilt so the hit shape follows the animated sprite.
        /// </summary>
        private const string CHANGE_COLLIDER_TRIGGER_EVENT = "CHANGE_COLLIDER";
        private tk2dSpriteAnimator mSpriteAnimator;
        private Tk2dAdvancedColliderBuilder mAdvancedColliderBuilder;
        protected override void Awake()
        {
            base.Awake();
            mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
            // This is a plain assignment, not +=, so any handler set earlier on this animator's
            // event callback is replaced.
            mSpriteAnimator.AnimationEventTriggered = OnAnimationEventTriggered;

            var randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
            // The start animation is not played here. The random-time component invokes
            // PlayStartAnimation when it fires.
            randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;

            mAdvancedColliderBuilder = GetComponent<Tk2dAdvancedColliderBuilder>();
        }

        private void OnAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex)
        {
            if (clip.frames[frameIndex].eventInfo.Equals(CHANGE_COLLIDER_TRIGGER_EVENT))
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
            mSpriteAnimator.Play(GreyDwarfStatueAnimations.Dying.ToString());
            SoundController.PlayDeathSound(this);
        }

        protected override void OnKill(Vector3 contactPoint)
        {
            var explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
            // Effects are offset in z from the contact point. For contact z 10, the explosion runs
            // at z 9 and the arcane effect at z 8.
            explosion.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));

            var arcaneEffect = PoolManager.Instance.PopWithoutPoolElement<ArcaneEffect>();
            arcaneEffect.transform.parent = transform.parent;
            arcaneEffect.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 2));

            SoundController.PlayArcaneExplosionSound();
        }

        protected override void OnTurn(LinearMovementWay newWay)
        {
            // Flip gets true only for ToMaximum, so the X orientation follows the new movement way
            // at the moment of the turn.
            transform.Flip(Coordinate3D.X, newWay == LinearMovementWay.ToMaximum);
        }
    }
}
