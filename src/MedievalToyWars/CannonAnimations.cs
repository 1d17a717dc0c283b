/*
 * Cannon animation states: aiming, firing and relaxed.
 */
namespace peldador.MedievalToyWars {
	public enum CannonAnimations {
		Aiming,
		Firing,
		Relaxed
	}
}
