/*
 * Padlock animation states: idle and opening.
 */
namespace peldador.MedievalToyWars {
	public enum PadlockAnimations {
		Idle,
		Opening
	}
}
