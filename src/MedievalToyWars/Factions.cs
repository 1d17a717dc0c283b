/*
 * Factions, declared in this order: enemy, ally and neutral.
 */
namespace peldador.MedievalToyWars {
	public enum Factions {
		Enemy,
		Ally,
		Neutral
	}
}
