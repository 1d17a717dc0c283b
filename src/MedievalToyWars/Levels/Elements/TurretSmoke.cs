/*
 * Shows a smoke puff each time the parent Cannon fires. The renderer is hidden at start; each fire
 * enables it and plays the smoke clip, and the completion of any clip on this animator hides it
 * again.
 */
using peldador.NewToyWars.Levels.Elements;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    [DisallowMultipleComponent]
    public class TurretSmoke : MonoBehaviour
    {
        private Cannon mCannon;
        private tk2dSpriteAnimator mSpriteAnimator;
        
        private void Awake()
        {
            mCannon = GetComponentInParent<Cannon>();
            mCannon.OnFire += mCannon_OnFire;
            mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
            // This is a plain assignment, so it replaces any completion callback set earlier on
            // this animator.
            mSpriteAnimator.AnimationCompleted = OnAnimationCompleted;
            GetComponent<Renderer>().enabled = false;
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            GetComponent<Renderer>().enabled = false;
        }

        private void mCannon_OnFire(Cannon cannon, Vector2 velocity, Ammunition ammunition)
        {
            GetComponent<Renderer>().enabled = true;
            mSpriteAnimator.Play(CannonSmokeAnimations.SmokeNormal.ToString());
        }

        private void OnDestroy()
        {
            // Unsubscribes from the cannon so its fire event no longer calls into this destroyed
            // component.
            mCannon.OnFire -= mCannon_OnFire;
        }
    }
}
