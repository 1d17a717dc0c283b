/*
 * Consumable animation states: normal and in use.
 */
namespace peldador.MedievalToyWars {
	public enum ConsumableAnimations {
		Normal,
		Using
	}
}
