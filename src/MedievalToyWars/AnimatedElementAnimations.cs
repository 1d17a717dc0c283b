/*
 * Animation identifiers for decorative animated elements: bird, crow and fish.
 */
namespace peldador.MedievalToyWars {
	public enum AnimatedElementAnimations {
		BirdAnimation,
		CrowAnimation,
		FishAnimation
	}
}
