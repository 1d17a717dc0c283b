using System.Linq;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Consumables
{
    /// <summary>
    /// A pack of diamonds: each use adds its quantity to the player's diamonds, so buying it again
    /// adds them again.
    /// </summary>
    public class CoinPackGood : BuyableGood
    {
        [SerializeField]
        private int _quantity;

        public CoinPackGood()
        {}

        [HideInInspector]
        public int Quantity
        {
            get { return _quantity; }
        }

        /// <summary>
        /// The diamonds beyond what this pack's real price buys at the rate of the reference pack
        /// (GameConstants.REFERENCE_COIN_PACK_TO_CALCULATE_FREE_GEMS). Null when the store gives no
        /// price for either pack (offline, or a pack earned with a video) or when not one whole
        /// diamond is extra.
        /// </summary>
        [HideInInspector]
        public float? FreeGemsQuantity
        {
            get
            {
                string referenceAlias = GameConstants.REFERENCE_COIN_PACK_TO_CALCULATE_FREE_GEMS.ToString();
                // The package holding this good is the one whose goods include it.
                string alias = ShoppingManager.GetShopPackages().FirstOrDefault(packageAlias => ShoppingManager.GetBuyableGoods(packageAlias).Contains(this));

                decimal? price = InternalPurchaseManager.GetItemPrice(alias);
                decimal? referencePrice = InternalPurchaseManager.GetItemPrice(referenceAlias);
                if (!price.HasValue || !referencePrice.HasValue)
                {
                    return null;
                }

                // For example, with 100 gems for 0.99 as reference, 1200 gems for 9.99 give
                // 1200 - 1009.1, about 191 free.
                int referenceQuantity = referenceAlias.SearchBuyableGood<CoinPackGood>().Quantity;
                float freeGems = _quantity - (float)(price.Value / referencePrice.Value) * referenceQuantity;

                return freeGems >= 1f ? freeGems : (float?)null;
            }
        }

        public override void DoEffect(object additionalData)
        {
            CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString()).AddValue(_quantity);
        }
    }
}
