/*
 * Level chapters with explicit numeric values: Default is 0 and Desert is 1.
 */
namespace peldador.MedievalToyWars {
	public enum Chapters {
		Default		= 0,
		Desert		= 1
	}
}
