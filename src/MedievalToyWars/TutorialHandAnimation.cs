/*
 * Tutorial hand animation states: fading in, fading out and indicating.
 */
namespace peldador.MedievalToyWars {
	public enum TutorialHandAnimation {
		FadingIn,
		FadingOut,
		Indicating
	}
}
