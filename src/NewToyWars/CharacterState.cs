/*
 * Character life state: alive or dead.
 */
namespace peldador.NewToyWars {
	public enum CharacterState {
		Alive,
		Dead
	}
}
