/*
 * Orc animation states: idle and dying.
 */
namespace peldador.MedievalToyWars {
	public enum OrcAnimations {
		OrcIdle,
		OrcDying
	}
}
