/*
 * Horizontal bar of consumable icons on a sliced sprite background. Awake indexes each child
 * ConsumableIcon, inactive ones included, by its consumable type and sets its price from the first
 * local shop price, rounded. Refresh shows only the consumables SaveManagerAdditions reports as
 * available and hides the whole bar when none are. Otherwise it lines the visible icons up left to
 * right and resizes the background to fit them.
 */
using peldador.tk2d;

using UnityEngine;

using System.Collections.Generic;
using System.Linq;

using peldador.NewToyWars;
using peldador.NewToyWars.Finance.Shopping;

namespace peldador.MedievalToyWars.InterfaceElements
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(tk2dSlicedSprite))]
    public class ConsumablesBar : MonoBehaviour
    {
        private tk2dSlicedSprite mSlicedSprite;

        private Dictionary<Consumables, ConsumableIcon> mConsumablesIcons = new Dictionary<Consumables, ConsumableIcon>();
        
        public Vector2 Size
        {
            get
            {
                return mSlicedSprite.GetWorldDimensions();
            }
        }
        
        public ConsumableIcon[] ConsumablesIcons
        {
            get
            {
                return mConsumablesIcons.Values.ToArray();
            }
        }

        private void Awake()
        {
            mSlicedSprite = GetComponent<tk2dSlicedSprite>();
            var allConsumables = GetComponentsInChildren<ConsumableIcon>(true);
            foreach (var icon in allConsumables)
            {
                var consumable = icon.ConsumableType;
                // Dictionary.Add throws when two child icons share a consumable type, so each type
                // may appear only once under the bar.
                mConsumablesIcons.Add(consumable, icon);
                
                // Uses the first entry of the local prices for the consumable's shop alias; an
                // empty list makes First throw.
                int price = Mathf.RoundToInt(ShoppingManager.GetLocalPrices(consumable.ToShopPackageAlias().ToString()).First().Amount);
                icon.SetPrice(price);
            }
        }
                
        public void Refresh()
        {
            foreach (var icon in ConsumablesIcons)
            {
                icon.gameObject.SetActive(SaveManagerAdditions.IsConsumableAvailable(icon.ConsumableType));
            }

            // Re-read from the children so the layout order follows the hierarchy rather than the
            // dictionary.
            var actives = GetComponentsInChildren<ConsumableIcon>(true).Where(consumable => consumable.gameObject.activeSelf).ToArray();
            bool isActive = actives.Length > 0;
            gameObject.SetActive(isActive);

            if (isActive)
            {
                float left, right, top, bottom;
                mSlicedSprite.GetWorldBordersSizes(out left, out right, out top, out bottom);

                // Layout starts after the left border: each icon is centred at the running width
                // plus half its width, then the width grows by the icon width and, between icons,
                // the spacing. With a left border of 2, two icons 10 wide, spacing 1 and a right
                // border of 2, the centres land at 7 and 18 and the width is 25.
                float totalWidth = left;
                
                for (int i = 0; i < actives.Length; ++i)
                {
                    var icon = actives[i];
                    Bounds size = icon.IconSize;
                    icon.transform.localPosition = new Vector3(totalWidth + size.extents.x,
                        icon.transform.localPosition.y, icon.transform.localPosition.z);

                    totalWidth += size.size.x;

                    if (i < actives.Length - 1)
                        totalWidth += GameConstants.SPACING_BETWEEN_CONSUMABLES;
                }

                totalWidth += right;

                mSlicedSprite.SetWorldDimensionWidth(totalWidth);
            }
        }
        
        public ConsumableIcon GetConsumableButton(Consumables consumable)
        {
            // Throws KeyNotFoundException for a type that has no child icon.
            return mConsumablesIcons[consumable];
        }
    }
}
