/*
 * Gnome animation states, including looped and single-shot pre-run variants.
 */
namespace peldador.MedievalToyWars {
	public enum GnomeAnimations {
		Idle,
		Dead,
		Run,
		Prerun_Loop,
		Prerun_Single
    }
}
