/*
 * Animation states of the beholder: dying and flying.
 */
namespace peldador.MedievalToyWars {
	public enum BeholderAnimations {
		Dying,
		Flying
	}
}
