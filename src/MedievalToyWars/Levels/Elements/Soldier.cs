/*
 * A static enemy whose shield is built from pieces under _shieldRoot. When Shielded reports the
 * shield going up, the root is activated, its pieces are restored and the shield clip plays. An
 * explosion on a shielded soldier only blows away the shield pieces and returns it to idle. An
 * unshielded soldier takes the base explode path, which scatters every piece and kills it.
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
    [RequireComponent(typeof(Shielded))]
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(RandomTimeActionMaker))]
    public class Soldier : StaticCharacter
    {
        private Animator mAnimator;
        private Shielded mShielded;

        [SerializeField]
        private GameObject _shieldRoot;

        protected override void Awake()
        {
            base.Awake();
            mAnimator = GetComponent<Animator>();
            // The shield root starts hidden and is only shown once Shielded raises the shield.
            _shieldRoot.SetActive(false);

            mShielded = GetComponent<Shielded>();
            mShielded.OnShieldedStateChanged += OnShieldedStateChanged;

            var randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
            randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;
        }

        private void PlayStartAnimation()
        {
            mAnimator.Play(SoldierAnimations.SoldierIdle.ToString());
        }

        private void OnShieldedStateChanged(Shielded shielded)
        {
            if (shielded.IsUsingShield)
            {
                if (!_shieldRoot.activeSelf)
                {
                    _shieldRoot.SetActive(true);
                }
                // Restores the pieces under the shield root, so a shield blown away earlier can be
                // raised again intact.
                PieceManager.UndoPiecesFiltering(basePiece => basePiece.gameObject.Equals(_shieldRoot));
                mAnimator.Play(SoldierAnimations.SoldierShield.ToString());
            }
        }

        private void RemoveShield(Vector3 explosionPoint, float explosionRadius)
        {
            // Requires a living, shielded soldier, so the break sound and piece scatter happen
            // only once per shield.
            if (CurrentCharacterState == CharacterState.Alive && mShielded.IsUsingShield)
            {
                SoundController.PlayShieldBreakSound(this);
                // Shielded raises its event here, but OnShieldedStateChanged ignores it because
                // the shield is now down.
                mShielded.RemoveShield();
                // Only the shield's pieces receive the blast payload at the explosion point and
                // radius; the body pieces stay in place.
                PieceManager.RunPiecesFiltering(piece => piece.gameObject.Equals(_shieldRoot), PiecesHelper.CreateDefaultActionPayload(explosionPoint, explosionRadius));

                mAnimator.Play(SoldierAnimations.SoldierIdle.ToString());
            }
        }

        protected override void OnExplode(Vector3 point, float radius)
        {
            // A shielded soldier takes no damage; the explosion is used up by breaking the shield.
            if (mShielded.IsUsingShield)
            {
                RemoveShield(point, radius);
            }
            else
            {
                base.OnExplode(point, radius);
                mAnimator.Play(SoldierAnimations.SoldierDying.ToString());
                SoundController.PlayDeathSound(this);
            }
        }
    }
}
