/*
 * A flying mage with a shield drawn by a child sprite that tracks the Shielded component's state.
 * An explosion on a shielded mage only breaks the shield, with the unshielding clip and a break
 * sound; otherwise the base class handles it. A turn plays the turning clip, and when that
 * completes the flying clip resumes and the flip is applied. Death plays the dying clip with a
 * feather effect, and the kill adds a weak explosion. A delayed switch to the idle shield clip is
 * cancelled on shield removal and on destroy.
 */
using peldador.Utils;
using peldador.NewToyWars;
using peldador.tk2d;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Movements;
using peldador.MedievalToyWars.Effects;
using peldador.MedievalToyWars.Skins;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(Shielded))]
    [RequireComponent(typeof(RandomTimeActionMaker))]
    [RequireComponent(typeof(Tk2dAdvancedColliderBuilder))]
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    public class MageWithEagle : FlyingCharacter
    {
        private const string CHANGE_COLLIDER_TRIGGER_INFO = "CHANGE_COLLIDER";

        private tk2dSpriteAnimator mSpriteAnimator;
        private Shielded mShielded;
        private tk2dSpriteAnimator mShieldAnimator;
        private Tk2dAdvancedColliderBuilder mAdvancedColliderBuilder;

        protected override void Awake()
        {
            base.Awake();

            mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
            // These are plain assignments, not +=, so they replace any callbacks set earlier on
            // this animator.
            mSpriteAnimator.AnimationCompleted = OnAnimationCompleted;
            mSpriteAnimator.AnimationEventTriggered = OnAnimationEventTriggered;

            mShielded = GetComponent<Shielded>();
            // Shielded consults this before raising a shield, so a falling mage never becomes
            // shielded.
            mShielded.CanUseShieldDelegate = CanUseShield;
            mShielded.OnShieldedStateChanged += OnShieldedStateChanged;

            // The first child is taken to hold the shield animator. It is hidden until the shield
            // is raised.
            mShieldAnimator = transform.GetChild(0).GetComponent<tk2dSpriteAnimator>();
            mShieldAnimator.AnimationCompleted = OnShieldAnimationCompleted;
            mShieldAnimator.gameObject.SetActive(false);

            var randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
            randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;
            mAdvancedColliderBuilder = GetComponent<Tk2dAdvancedColliderBuilder>();
        }

        private void OnAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex)
        {
            if (clip.frames[frameIndex].eventInfo.Equals(CHANGE_COLLIDER_TRIGGER_INFO))
            {
                mAdvancedColliderBuilder.RefreshAdvancedColliders();
            }
        }

        private void PlayStartAnimation()
        {
            mSpriteAnimator.Play();
        }

        private void OnShieldAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            // Only the unshielding clip hides the shield object. Completing the shielding or idle
            // clip leaves it visible.
            if (clip.name.Equals(MageShieldAnimations.Unshielding.ToString()))
            {
                animator.gameObject.SetActive(false);
            }
        }

        private void OnShieldedStateChanged(Shielded shielded)
        {
            // Only raising is handled here. The removal visuals are driven from RemoveShield
            // instead.
            if (shielded.IsUsingShield)
            {
                UseShield();
            }
        }

        private bool CanUseShield()
        {
            return !IsFalling;
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            // Only completion of the turning clip leads anywhere. Completing the dying clip
            // triggers nothing in this method.
            if (clip.name == MageWithEagleAnimations.Dying.ToString())
            {

            }
            else if (clip.name == MageWithEagleAnimations.Turning.ToString())
            {
                mSpriteAnimator.Play(MageWithEagleAnimations.Flying.ToString());
                // The flip is applied after the turning clip ends, not in OnTurn, so the sprite
                // mirrors only once the turn has played.
                SetSpriteFlip();
            }
        }

        private void PlayIdleShieldAnimation()
        {
            mShieldAnimator.Play(MageShieldAnimations.Idle.ToString());
        }

        private void UseShield()
        {
            mShieldAnimator.gameObject.SetActive(true);
            mShieldAnimator.Play(MageShieldAnimations.Shielding.ToString());

            // After a delay of 1 in the scheduler's units, the shielding clip gives way to the
            // idle shield loop. RemoveShield and OnDestroy cancel this callback.
            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, PlayIdleShieldAnimation, 1);
        }

        private void RemoveShield()
        {
            // The pending idle switch is cancelled first so it cannot replace the unshielding clip
            // once that has started.
            GameTimeScheduler.RemoveAll(PlayIdleShieldAnimation);

            mShieldAnimator.Play(MageShieldAnimations.Unshielding.ToString());
            SoundController.PlayShieldBreakSound(this);
            // Shielded raises its state event here, but OnShieldedStateChanged ignores it because
            // IsUsingShield is now false. Shielded only changes state while the character is
            // alive.
            mShielded.RemoveShield();
        }

        protected override void OnExplosionReceived(Vector3 point, float radius)
        {
            // A shield absorbs a whole explosion. The first blast removes the shield, and a later
            // one reaches the base handling.
            if (mShielded.IsUsingShield)
            {
                RemoveShield();
            }
            else
            {
                base.OnExplosionReceived(point, radius);
            }
        }

        protected override void OnExplode(Vector3 contactPoint)
        {
            mSpriteAnimator.Play(MageWithEagleAnimations.Dying.ToString());
            SetSpriteFlip();

            var effect = PoolManager.Instance.PopWithoutPoolElement<FeatherEffect>();
            effect.transform.parent = transform.parent;
            // The feather effect is placed one unit lower in z than the contact point, e.g.
            // contact z 5 gives z 4.
            effect.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));

            SoundController.PlayDeathSound(this);
        }

        protected override void OnKill(Vector3 contactPoint)
        {
            var explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
            explosion.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));
        }

        protected override void OnTurn(LinearMovementWay newWay)
        {
            // Orientation is not changed here; SetSpriteFlip runs when the turning clip completes.
            mSpriteAnimator.Play(MageWithEagleAnimations.Turning.ToString());
        }

        private void OnDestroy()
        {
            GameTimeScheduler.RemoveAll(PlayIdleShieldAnimation);
        }

        private void SetSpriteFlip()
        {
            // Only limited-line movements expose a current way, so other movements leave the
            // orientation unchanged. A linear movement is flipped only when it is horizontal; a
            // vertical one keeps its X orientation.
            if (Movement is LimitedLineMovement)
            {
                var limitedLine = (LimitedLineMovement)Movement;
                if (!(Movement is LinearMovement)
                    || ((LinearMovement)Movement).Direction == LinearMovementDirection.Horizontal)
                {
                    transform.Flip(Coordinate3D.X, limitedLine.CurrentWay == LinearMovementWay.ToMaximum);
                }
            }
        }
    }
}
