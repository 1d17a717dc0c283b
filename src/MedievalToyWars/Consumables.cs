/*
 * Consumable item kinds numbered 0 and 1, matching the first two ShopPackages values.
 */
namespace peldador.MedievalToyWars {
	public enum Consumables {
		Shield						= 0,
		CompleteProjectileTrajectory= 1
  	}
}
