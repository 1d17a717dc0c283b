/*
 * Mine animation states, including diamond available, shining, showing and undiscovered.
 */
namespace peldador.MedievalToyWars {
	public enum MineAnimations {
		DiamondAvailable,
		Idle,
		Shinning,
		Showing,
		Undiscovered
	}
}
