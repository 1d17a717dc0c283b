/*
 * Hat variant of the generic skin card, supplying the hat purchase confirmation key and the Hats
 * store tab.
 */
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.MedievalToyWars.Skins;

namespace peldador.MedievalToyWars.Store
{
    public class HatCard : BaseSkinCard<HatStoreItem, HatUnlockGood>
    {
        protected override string BuyingConfirmationLocalizedKey
        {
            get { return "HAT_PURCHASE_CONFIRMATION_TEXT"; }
        }

        protected override StoreTabs StoreTabToOpen
        {
            get { return StoreTabs.Hats; }
        }
    }
}
