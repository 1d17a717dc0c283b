/*
 * Mage with eagle animation states: dying, flying and turning.
 */
namespace peldador.MedievalToyWars {
	public enum MageWithEagleAnimations {
		Dying,
		Flying,
		Turning
	}
}
