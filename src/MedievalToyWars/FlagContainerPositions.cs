/*
 * Flag container layout positions: normal or skip.
 */
namespace peldador.MedievalToyWars {
	public enum FlagContainerPositions {
		Normal,
		Skip
	}
}
