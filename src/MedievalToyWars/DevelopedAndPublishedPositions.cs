/*
 * Two position sets, for published and non-published entries, valued 0 and 1.
 */
namespace peldador.MedievalToyWars {
	public enum DevelopedAndPublishedPositions {
		PublishedPositions = 0,
		NonPublishedPositions = 1
	}
}
