/*
 * Subview placement: top or bottom.
 */
namespace peldador.MedievalToyWars {
	public enum SubviewPosition {
		Top,
		Bottom
	}
}
