/*
 * Declares an interstitial provider that reports whether an ad is cached, caches one and shows
 * one, passing the InterstitialResult to a callback; the outer handler also carries the provider's
 * Type.
 */
namespace peldador.Ads {
	public delegate void InterstitialResultHandler(InterstitialResult result, System.Type provider);
	public delegate void ProviderInterstitialResultHandler(InterstitialResult result);

	public interface IInterstitialProvider : IAdProvider {
		bool IsInterstitialCached();
		void CacheInterstitial();
		void ShowInterstitial(ProviderInterstitialResultHandler callback);
	}
}
