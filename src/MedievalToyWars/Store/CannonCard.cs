/*
 * Skin card for cannons: it supplies the confirmation text key for the gem purchase popup and
 * opens the store on the cannons tab.
 */
using peldador.MedievalToyWars.Finance.Shopping.Durables;

namespace peldador.MedievalToyWars.Store
{
	public class CannonCard : BaseSkinCard<CannonStoreItem, CannonUnlockGood>
	{
		protected override string BuyingConfirmationLocalizedKey
		{
			get
			{
				return "CANNON_PURCHASE_CONFIRMATION_TEXT";
			}
		}

		protected override StoreTabs StoreTabToOpen
		{
			get
			{
				return StoreTabs.Cannons;
			}
		}
	}
}
