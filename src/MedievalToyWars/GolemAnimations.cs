/*
 * Golem animation kinds; only the idle animation is defined.
 */
namespace peldador.MedievalToyWars {
	public enum GolemAnimations {
		GolemIdle
	}
}
