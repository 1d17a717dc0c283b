/*
 * Star counts from zero to three; each value equals its number of stars.
 */
namespace peldador.NewToyWars {
	public enum NumberOfStars {
		Zero,
		One,
		Two,
		Three
	}
}
