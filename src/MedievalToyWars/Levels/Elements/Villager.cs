/*
 * A static enemy with a piece-built shield under _shieldRoot, driven by the Shielded component.
 * When the shield goes up, the root is shown, its pieces are restored and the shield clip plays.
 * An explosion while shielded scatters only the shield pieces and returns the villager to idle.
 * Without a shield, the base explode path runs, followed by the dying clip and death sound.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.MedievalToyWars.Skins;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(RandomTimeActionMaker))]
    [RequireComponent(typeof(Shielded))]
    [RequireComponent(typeof(Animator))]
    public class Villager : StaticCharacter
    {
        private Animator mAnimator;
        private Shielded mShielded;

        [SerializeField]
        private GameObject _shieldRoot;

        protected override void Awake()
        {
            base.Awake();
            mAnimator = GetComponent<Animator>();

            mShielded = GetComponent<Shielded>();
            mShielded.OnShieldedStateChanged += OnShieldedStateChanged;

            var randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
            randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;

            // The shield root stays hidden until the first shield-raised event.
            _shieldRoot.SetActive(false);
        }
        
        private void PlayStartAnimation()
        {
            mAnimator.Play(VillagerAnimations.VillagerIdle.ToString());
        }

        private void OnShieldedStateChanged(Shielded shielded)
        {
            if (shielded.IsUsingShield)
            {
                if (!_shieldRoot.activeSelf)
                {
                    _shieldRoot.SetActive(true);
                }
                // Restores the shield pieces blown off by an earlier break, so the shield appears
                // whole again.
                PieceManager.UndoPiecesFiltering(basePiece => basePiece.gameObject.Equals(_shieldRoot));
                mAnimator.Play(VillagerAnimations.VillagerShield.ToString());
            }
        }

        private void RemoveShield(Vector3 explosionPoint, float explosionRadius)
        {
            // Only a living villager with a raised shield breaks it, so the sound and scatter
            // happen once per shield.
            if (CurrentCharacterState == CharacterState.Alive && mShielded.IsUsingShield)
            {
                SoundController.PlayShieldBreakSound(this);
                // Shielded raises its change event here; the handler above does nothing because
                // IsUsingShield is now false.
                mShielded.RemoveShield();
                // Only pieces under the shield root get the blast payload; the rest of the
                // villager is untouched.
                PieceManager.RunPiecesFiltering(piece => piece.gameObject.Equals(_shieldRoot), PiecesHelper.CreateDefaultActionPayload(explosionPoint, explosionRadius));

                mAnimator.Play(VillagerAnimations.VillagerIdle.ToString());
            }
        }

        protected override void OnExplode(Vector3 point, float radius)
        {
            // While shielded, the explosion only breaks the shield and the villager survives.
            if (mShielded.IsUsingShield)
            {
                RemoveShield(point, radius);
            }
            else
            {
                base.OnExplode(point, radius);
                mAnimator.Play(VillagerAnimations.VillagerDying.ToString());
                SoundController.PlayDeathSound(this);
            }
        }
    }
}
