/*
 * Cannon smoke animation kinds; only the normal smoke exists.
 */
namespace peldador.MedievalToyWars {
	public enum CannonSmokeAnimations {
		SmokeNormal
	}
}
