/*
 * Shop package ids numbered 0 to 7; the first two match the Consumables values.
 */
namespace peldador.MedievalToyWars {
	public enum ShopPackages {
		SoldierShield				= 0,
		CompleteProjectileTrajectory= 1,
		FreeGems					= 2,
		PileOfGems					= 3,
		SackOfGems					= 4,
		BoxOfGems					= 5,
		ChestOfGems					= 6,
		Skip						= 7
	}
}
