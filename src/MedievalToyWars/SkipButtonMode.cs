/*
 * Skip button mode: diamonds or video.
 */
namespace peldador.MedievalToyWars {
	public enum SkipButtonMode {
		Diamonds,
		Video
	}
}
