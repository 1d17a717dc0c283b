/*
 * Golem that takes two explosions: the first makes it dirt, activates its GolemRock children and
 * runs their pieces, and the second goes through the base StaticCharacter explosion handling with
 * a death sound.
 */
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(RandomTimeActionMaker))]
    public class Golem : StaticCharacter
    {
        private Animator mAnimator;
        private bool mIsDirt;

        protected override void Awake()
        {
            base.Awake();

            this.mIsDirt = false;
            this.mAnimator = this.GetComponent<Animator>();

            var randomTimeActionMaker = this.GetComponent<RandomTimeActionMaker>();
            randomTimeActionMaker.DoActionDelegate = this.PlayStartAnimation;
        }

        private void PlayStartAnimation()
        {
            this.mAnimator.Play(GolemAnimations.GolemIdle.ToString());
        }

        /// <summary>
        /// Opts out of the base class's scale fix on explosion.
        /// </summary>
        protected override bool FixScaleOnExplode
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Second hit: base handling plus the death sound. First hit: sets the flag, runs the
        /// pieces that are MutablePiece with an empty payload, activates each GolemRock child
        /// (inactive ones included) and runs its piece with a payload built from the explosion
        /// point and radius.
        /// </summary>
        protected override void OnExplode(UnityEngine.Vector3 point, float radius)
        {
            if (this.mIsDirt)
            {
                base.OnExplode(point, radius);

                // Play sound
                SoundController.PlayDeathSound(this);
            } else
            {
                this.mIsDirt = true;

                PieceManager.RunPiecesFiltering(piece => piece is MutablePiece, PieceActionPayload.EMPTY);

                var golemRocks = this.GetComponentsInChildren<GolemRock>(true);
                foreach (GolemRock golemRock in golemRocks)
                {
                    golemRock.gameObject.SetActive(true);
                    PieceManager.RunPiece(golemRock.Piece, PiecesHelper.CreateDefaultActionPayload(point, radius));
                }

                SoundController.PlayGolemDamage();
            }
        }
    }
}
