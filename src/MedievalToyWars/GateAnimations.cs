/*
 * Gate animation kinds; only padlock opening is defined.
 */
namespace peldador.MedievalToyWars {
	public enum GateAnimations {
		OpeningPadlock
	}
}
