/*
 * The two animated bird kinds: an ordinary bird and a crow.
 */
namespace peldador.MedievalToyWars {
	public enum AnimatedBirdType {
		Bird,
		Crow
	}
}
