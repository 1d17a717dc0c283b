/*
 * A static enemy that starts its idle clip when its random-time component fires and adds a
 * RandomDiamondDrop at startup, so its death may drop a diamond box. On explosion the base
 * handling runs first, then the dying clip and death sound play.
 */
using peldador.MedievalToyWars.Skins;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(RandomTimeActionMaker))]
    [RequireComponent(typeof(Animator))]
    public class Orc : StaticCharacter
    {
        private Animator mAnimator;

        protected override void Awake()
        {
            base.Awake();
            mAnimator = GetComponent<Animator>();

            var randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
            randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;

            // The drop component is added at runtime with its default chance and quantity. Its
            // Character requirement is met by this class.
            gameObject.AddComponent<RandomDiamondDrop>();
        }

        private void PlayStartAnimation()
        {
            mAnimator.Play(OrcAnimations.OrcIdle.ToString());
        }

        protected override void OnExplode(Vector3 point, float radius)
        {
            // The base call disables the collider, scatters the pieces and calls Die before the
            // dying clip starts.
            base.OnExplode(point, radius);
            mAnimator.Play(OrcAnimations.OrcDying.ToString());
            SoundController.PlayDeathSound(this);
        }
    }
}
