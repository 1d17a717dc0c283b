/*
 * Flash animation kinds; a single flash animation exists.
 */
namespace peldador.MedievalToyWars {
	public enum FlashAnimations {
		Flash
	}
}
