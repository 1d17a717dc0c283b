/*
 * Animation states of the allied balloon, from flying to dying.
 */
namespace peldador.MedievalToyWars {
	public enum AlliedBalloonAnimations {
		Flying,
		FlyingWithShield,
		Shielding,
		Dying
	}
}
