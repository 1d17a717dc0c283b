/*
 * One consumable button: an animated tk2d icon, a price text and a gem sprite, tied to a
 * Consumables value set in the inspector. Setting CanUse to false dims all three to
 * GameConstants.DISABLED_CONSUMABLE_ALPHA, and true restores full alpha, keeping their RGB. Use
 * and Unuse switch the icon clip by ConsumableAnimations member name.
 */
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
    public class ConsumableIcon : MonoBehaviour
    {
        [SerializeField]
        private tk2dSpriteAnimator _icon;
        [SerializeField]
        private tk2dTextMesh _price;
        [SerializeField]
        private tk2dBaseSprite _gemIcon;
        [SerializeField]
        private Consumables _consumableType;
        
        
        /// <summary>
        /// Untrimmed bounds of the current sprite; ConsumablesBar uses its width to place icons
        /// side by side.
        /// </summary>
        public Bounds IconSize
        {
            get
            {
                return _icon.Sprite.GetUntrimmedBounds();
            }
        }

        public Consumables ConsumableType
        {
            get
            {
                return _consumableType;
            }
        }

        private bool _mCanUse = true;
        /// <summary>
        /// Starts true; the setter rewrites all three alphas on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public bool CanUse
        {
            get
            {
                return _mCanUse;
            }
            set
            {
                _mCanUse = value;
                // The color is rebuilt because only its alpha changes; red, green and blue are
                // read back from the current color.
                _icon.Sprite.color = new Color(_icon.Sprite.color.r, _icon.Sprite.color.g,
                    _icon.Sprite.color.b, value ? 1f : GameConstants.DISABLED_CONSUMABLE_ALPHA);
                _gemIcon.color = new Color(_gemIcon.color.r, _gemIcon.color.g,
                    _gemIcon.color.b, value ? 1f : GameConstants.DISABLED_CONSUMABLE_ALPHA);
                _price.color = new Color(_price.color.r, _price.color.g,
                    _price.color.b, value ? 1f : GameConstants.DISABLED_CONSUMABLE_ALPHA);
            }
        }

        public void Use()
        {
            _icon.Play(ConsumableAnimations.Using.ToString());
        }

        public void Unuse()
        {
            _icon.Play(ConsumableAnimations.Normal.ToString());
        }

        public void SetPrice(int price)
        {
            _price.text= price.ToString();
        }
    }
}
