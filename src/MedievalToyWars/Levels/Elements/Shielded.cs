/*
 * Tracks whether a character's shield is up and reports each change through
 * OnShieldedStateChanged. Raising or removing takes effect only while the character is alive and
 * only when the state actually changes, so repeated calls raise no duplicate events. Raising also
 * requires CanUseShieldDelegate to return true when one is set. Owners such as Soldier, Villager
 * and MageWithEagle subscribe to the event and drive the visuals.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Elements;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(Character))]
    [DisallowMultipleComponent]
    public class Shielded : MonoBehaviour
    {
        public delegate bool CanUseShieldHandler();
        public delegate void ShieldedHandler(Shielded shielded);

        /// <summary>
        /// Null means no extra condition. When set, it can veto raising the shield but not removing
        /// it.
        /// </summary>
        public CanUseShieldHandler CanUseShieldDelegate { get; set; }
        public event ShieldedHandler OnShieldedStateChanged;

        private Character mCharacter;
        private bool _mIsUsingShield;
        public bool IsUsingShield
        {
            get { return _mIsUsingShield; }
        }

        private void Awake()
        {
            mCharacter = GetComponent<Character>();
            _mIsUsingShield = false;
        }

        public void UseShield()
        {
            if (mCharacter.CurrentCharacterState == CharacterState.Alive && !IsUsingShield
                && (CanUseShieldDelegate == null || CanUseShieldDelegate()))
            {
                _mIsUsingShield = true;
                OnShieldedStateChanged(this);
            }
        }

        public void RemoveShield()
        {
            // If the character is no longer alive, the shield state is left exactly as it was.
            if (mCharacter.CurrentCharacterState == CharacterState.Alive && IsUsingShield)
            {
                _mIsUsingShield = false;
                OnShieldedStateChanged(this);
            }
        }
    }
}
