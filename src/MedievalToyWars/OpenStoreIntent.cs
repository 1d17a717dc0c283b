/*
 * Entry points from which the store can be opened.
 */
namespace peldador.MedievalToyWars {
	public enum OpenStoreIntent {
		FromMapPlusButton,
		FromMapCartButton,
		FromGameplayButton,
		FromInsuficientCoinsButton,
		FromUnlockedItem
	}
}
