/*
 * Ad network contract that caches and shows interstitials, raising events when one closes or fails
 * to load.
 */
using System;

namespace peldador.Ads {
	public interface IInterstitialNetwork : INetwork {
		event Action OnCloseInterstitial;
		event Action OnFailToGetInterstitialAd;

		void CacheInterstitial(string information, bool isTesting);
		void ShowInterstitial(string information, bool isTesting);
	}
}
