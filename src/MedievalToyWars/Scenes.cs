/*
 * Scene identifiers: boot, splash and map.
 */
namespace peldador.MedievalToyWars {
	public enum Scenes {
		Boot,
		Splash,
		Map
	}
}
