/*
 * Makes a hat skin buyable; its store alias adds a suffix to the hat alias, so Red becomes
 * Red_Hat.
 */
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
	public class BuyableHatStoreItem : HatStoreItem, IBuyableItem
	{
		private const string HAT_ITEM_ALIAS_NAME_FORMAT = "{0}_Hat";

		public BuyableHatStoreItem(string hatAlias, int spriteId)
			: base(hatAlias, spriteId)
		{
		}

		public string StoreAlias
		{
			get
			{
				return string.Format(HAT_ITEM_ALIAS_NAME_FORMAT, Alias);
			}
		}
	}
}
