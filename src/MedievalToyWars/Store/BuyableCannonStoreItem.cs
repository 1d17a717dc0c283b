/*
 * Makes a cannon skin purchasable; its store alias adds a suffix to the cannon alias, so Red
 * becomes Red_Cannon.
 */
namespace peldador.MedievalToyWars.Store
{
	public class BuyableCannonStoreItem : CannonStoreItem, NewToyWars.Store.IBuyableItem
	{
		private const string CANNON_ITEM_ALIAS_NAME_FORMAT = "{0}_Cannon";

		public BuyableCannonStoreItem(string cannonAlias, int spriteId) : base(cannonAlias, spriteId)
		{
		}

		public string StoreAlias
		{
			get
			{
				return string.Format(CANNON_ITEM_ALIAS_NAME_FORMAT, Alias);
			}
		}
	}
}
