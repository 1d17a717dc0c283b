/*
 * Map indicator kinds with explicit, non-consecutive values for diamonds and swords.
 */
namespace peldador.MedievalToyWars {
	public enum MapIndicatorType {
		Diamonds = 42,
		Swords = 47
	}
}
