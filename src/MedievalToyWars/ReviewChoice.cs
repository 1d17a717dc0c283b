/*
 * Answer to a review prompt: sure, or later.
 */
namespace peldador.MedievalToyWars {
	public enum ReviewChoice {
		Sure,
		Later
	}
}
