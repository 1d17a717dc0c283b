/*
 * Maps a consumable to its shop package. CompleteProjectileTrajectory has its own package; every
 * other member maps to SoldierShield.
 */
namespace peldador.MedievalToyWars
{
	public static class ConsumablesExtensions
	{
		public static ShopPackages ToShopPackageAlias(this Consumables consumable)
		{
			switch(consumable)
			{
			case Consumables.CompleteProjectileTrajectory:
				return ShopPackages.CompleteProjectileTrajectory;
			case Consumables.Shield:
				return ShopPackages.SoldierShield;
			default:
				return ShopPackages.SoldierShield;
			}
		}
	}
}
