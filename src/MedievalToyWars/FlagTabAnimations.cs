/*
 * Flag tab animation states: normal and selected.
 */
namespace peldador.MedievalToyWars {
	public enum FlagTabAnimations {
		Normal,
		Select
	}
}
