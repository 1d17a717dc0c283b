/*
 * Mine balloon display mode: diamonds or a timer.
 */
namespace peldador.MedievalToyWars {
	public enum MineBalloonMode {
		Diamonds,
		Timer
	}
}
