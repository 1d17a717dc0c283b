/*
 * Plays the cannon's sprite clips in step with its aiming and firing events. Each clip name
 * combines an animation value with the current cannon skin, so every skin needs its own relaxed,
 * aiming and firing clips. Awake subscribes to the parent Cannon and starts the relaxed clip;
 * OnDestroy unsubscribes.
 */
using peldador.NewToyWars.Levels.Elements;
using peldador.MedievalToyWars.Skins;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    [DisallowMultipleComponent]
    public class TurretAnimations : MonoBehaviour
    {
        private Cannon mCannon;
        private tk2dSpriteAnimator mSpriteAnimator;
        /// <summary>
        /// The animation name comes first, then the skin, e.g. Firing with skin S gives "Firing_S".
        /// </summary>
        private const string CANNON_ANIMATION_NAME_FORMAT = "{0}_{1}";

        private string mCannonSkinName;

        private void Awake() 
        {
            mCannon = GetComponentInParent<Cannon>();
            mCannon.OnStartAiming += mCannon_OnStartAiming;
            mCannon.OnFire += mCannon_OnFire;
            mCannon.OnEndAiming += mCannon_OnEndAiming;
            mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
            // The skin is read once here, so a later skin change is not picked up by this
            // component.
            mCannonSkinName = SkinCentral.GetActualCannon();
            PlayRelaxedAnimation();
        }

        private string GetAnimationName(CannonAnimations animation)
        {
            // The enum value formats as its member name inside the pattern.
            return string.Format(CANNON_ANIMATION_NAME_FORMAT, animation, mCannonSkinName);
        }

        private void mCannon_OnEndAiming(Cannon cannon)
        {
            // Only the end of aiming returns to the relaxed clip. Firing does not switch back by
            // itself.
            PlayRelaxedAnimation();
        }

        private void mCannon_OnFire(Cannon cannon, Vector2 velocity, Ammunition ammunition)
        {
            mSpriteAnimator.Play(GetAnimationName(CannonAnimations.Firing));
        }

        private void mCannon_OnStartAiming(Cannon cannon)
        {
            mSpriteAnimator.Play(GetAnimationName(CannonAnimations.Aiming));
        }

        private void PlayRelaxedAnimation()
        {
            mSpriteAnimator.Play(GetAnimationName(CannonAnimations.Relaxed));
        }

        private void OnDestroy()
        {
            mCannon.OnStartAiming -= mCannon_OnStartAiming;
            mCannon.OnFire -= mCannon_OnFire;
            mCannon.OnEndAiming -= mCannon_OnEndAiming;
        }
    }
}
