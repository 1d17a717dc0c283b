/*
 * Consumable advertising icons with explicit values, unlike the zero-based Consumables enum.
 */
namespace peldador.MedievalToyWars {
	public enum ConsumableAdvertisingIcon {
		Shield						= 117,
		CompleteProjectileTrajectory= 121
  	}
}
