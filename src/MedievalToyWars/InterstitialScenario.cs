/*
 * Where an interstitial is shown: test, game over or map, each numbered explicitly.
 */
namespace peldador.MedievalToyWars {
	public enum InterstitialScenario {
		Test = 0,
		GameOver = 1,
		Map = 2
	}
}
