/*
 * A flying allied balloon that can raise a shield, which absorbs one explosion. Awake wires the
 * sprite animator callbacks, the shield's permission check and state event, and a random timer
 * that starts the default clip. Raising the shield plays a shielding clip that leads into a
 * shielded flying loop. While shielded, an explosion breaks the shield into scattered pieces and
 * leaves the balloon unhurt. An unshielded hit goes to the base class, and the explode and kill
 * hooks then play the dying clip, sound and explosion effect.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Movements;
using peldador.MedievalToyWars.Effects;
using UnityEngine;
using System;
using peldador.Utils;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.tk2d;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    [RequireComponent(typeof(Shielded))]
    [RequireComponent(typeof(Tk2dAdvancedColliderBuilder))]
    [RequireComponent(typeof(RandomTimeActionMaker))]
    public class AlliedBalloon : FlyingCharacter
    {
        private const string CHANGE_COLLIDER_TRIGGER_INFO = "CHANGE_COLLIDER";

        private tk2dSpriteAnimator mSpriteAnimator;
        private Shielded mShielded;

        private BasePiece[] mShieldParts;
        private PieceManager mPieceManager;

        private Tk2dAdvancedColliderBuilder mAdvancedColliderBuilder;

        protected override void Awake()
        {
            base.Awake();

            mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
			// These are assignments, not +=, so they replace any callbacks already on the
			// animator.
			mSpriteAnimator.AnimationCompleted = OnAnimationCompleted;
			mSpriteAnimator.AnimationEventTriggered = OnAnimationEventTriggered;

            mShielded = GetComponent<Shielded>();
            mShielded.CanUseShieldDelegate = CanUseShield;
            mShielded.OnShieldedStateChanged += OnShieldedStateChanged;

			var randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
			randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;

            // Passing true includes inactive children, so the shield pieces are found while still
            // hidden.
            mShieldParts = GetComponentsInChildren<BasePiece>(true);
            mPieceManager = GetComponent<PieceManager>();

            mAdvancedColliderBuilder = GetComponent<Tk2dAdvancedColliderBuilder>();
        }

        private void PlayStartAnimation()
        {
            mSpriteAnimator.Play();
        }

        private void OnShieldedStateChanged(Shielded shielded)
        {
            // Only a shield being raised starts an animation; losing it is handled in
            // RemoveShield.
            if (shielded.IsUsingShield)
                UseShield();
        }

        private bool CanUseShield()
        {
            // The shield cannot be raised once the balloon is falling.
            return !IsFalling;
        }

        private void OnAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex)
        {
            // Frames tagged CHANGE_COLLIDER rebuild the colliders so hit areas follow the
            // animation's shape.
            if(clip.frames[frameIndex].eventInfo.Equals(CHANGE_COLLIDER_TRIGGER_INFO))
            {    
                mAdvancedColliderBuilder.RefreshAdvancedColliders();
            }
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            if (clip.name.Equals(AlliedBalloonAnimations.Shielding.ToString()))
            {
                mSpriteAnimator.Play(AlliedBalloonAnimations.FlyingWithShield.ToString());
            }
        }

        private void UseShield()
        {
            mSpriteAnimator.Play(AlliedBalloonAnimations.Shielding.ToString());
        }

        private void RemoveShield(Vector3 point, float radius)
        {
            SoundController.PlayShieldBreakSound(this);

            mShielded.RemoveShield();
            mShieldParts.ForEach(shieldPart =>
            {
                shieldPart.gameObject.SetActive(true);

                // Each piece is moved to the balloon's parent so it moves on its own, then set in
                // motion from the blast point and radius.
                shieldPart.transform.parent = transform.parent;
                shieldPart.Run(PiecesHelper.CreateDefaultActionPayload(point, radius));
            });

            mSpriteAnimator.Play(AlliedBalloonAnimations.Flying.ToString());
        }

        protected override void OnExplosionReceived(Vector3 point, float radius)
        {
            // A raised shield takes the whole explosion; the base handling runs only without one.
            if (mShielded.IsUsingShield)
                RemoveShield(point, radius);
            else
                base.OnExplosionReceived(point, radius);
        }

        protected override void OnExplode(Vector3 contactPoint)
        {
			mSpriteAnimator.Play(AlliedBalloonAnimations.Dying.ToString());

            SetSpriteFlip();

            SoundController.PlayDeathSound(this);
        }

        protected override void OnKill(Vector3 contactPoint)
        {
            ExplosionEffect explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
            // The effect sits one unit lower on z than the contact point.
            explosion.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));
        }

        protected override void OnTurn(LinearMovementWay newWay)
        {
            transform.Flip(Coordinate3D.X, newWay == LinearMovementWay.ToMaximum);
        }

        private void SetSpriteFlip()
        {
            if (Movement is LimitedLineMovement)
            {
                var movement = (LimitedLineMovement) Movement;

                // Flips only for horizontal linear movement or other limited line movement; a
                // vertical LinearMovement keeps its current facing.
                if (!(Movement is LinearMovement) || ((LinearMovement) Movement).Direction == LinearMovementDirection.Horizontal)
                {
                    transform.Flip(Coordinate3D.X, movement.CurrentWay == LinearMovementWay.ToMaximum);
                }
            }
        }
    }
}
