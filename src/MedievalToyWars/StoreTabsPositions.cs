/*
 * Store tab layouts: paid, free without chapter, and free.
 */
namespace peldador.MedievalToyWars {
	public enum StoreTabsPositions {
		Paid,
		FreeWithoutChapter,
		Free
	}
}
