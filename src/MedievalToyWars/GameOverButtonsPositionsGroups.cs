/*
 * Game-over button layouts: next level allowed, next level blocked, or failed.
 */
namespace peldador.MedievalToyWars {
	public enum GameOverButtonsPositionsGroups {
		CanGoToNextLevel,
		BlockNextLevel,
		Failed
	}
}
