/*
 * Holds the display data for a coin pack entry: a localization key, a sprite id and an alias taken
 * from the package's ToString.
 */
using peldador.NewToyWars.Store;
using peldador.Utils;

namespace peldador.MedievalToyWars.Store
{
    public class CoinStoreItem : ISpriteItem
    {
        private string _mLocalizedNameKey;
        private int _mSpriteId;
        private string _mItemAlias;

        public CoinStoreItem(string localizedNameKey, int spriteId, ShopPackages shopPackage)
        {
            _mLocalizedNameKey = localizedNameKey;
            _mSpriteId = spriteId;
            // GemOfferCard uses this alias both to find the CoinPackGood and to match
            // PurchaseSuccessful identifiers.
            _mItemAlias = shopPackage.ToString();
        }

        public string LocalizedNameKey
        {
            get { return _mLocalizedNameKey; }
        }

        public int SpriteId
        {
            get { return _mSpriteId; }
        }

        public string Alias
        {
            get { return _mItemAlias; }
        }
    }
}
