/*
 * Makes a coin package store item buyable; its store alias is its own alias, with no suffix added.
 */
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
	public class BuyableCoinStoreItem : CoinStoreItem, NewToyWars.Store.IBuyableItem
	{
		public BuyableCoinStoreItem(string localizedNameKey, int spriteId, ShopPackages shopPackage) : base(localizedNameKey, spriteId, shopPackage)
		{
		}

		public string StoreAlias
		{
			get
			{
				return Alias;
			}
		}
	}
}
