/*
 * Popup sizes with explicit numeric values: Tiny is 250 and Medium is 350.
 */
namespace peldador.MedievalToyWars {
	public enum PopupSizes {
		Tiny	= 250,
		Medium	= 350
	}
}
