/*
 * Result of checking whether an interstitial may show; CanShow comes last, after each blocking
 * reason.
 */
namespace peldador.MedievalToyWars {
	public enum InterstitialVerificationResult {
		DoesNotSupportInterstitials,
		HasNoAdsPurchased,
		NoInternetConnection,
		InCooldown,
		NoInterstitialCached,
		CanShow
	}
}
