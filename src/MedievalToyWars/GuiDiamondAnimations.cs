/*
 * Interface diamond animation kinds; only Shinning is defined.
 */
namespace peldador.MedievalToyWars {
	public enum GuiDiamondAnimations {
		Shinning
	}
}
