/*
 * Static wrapper around a single interstitial network. It tracks whether an interstitial is on
 * screen and reinitializes the network after repeated load failures. Initialize must run before
 * caching or showing, since those calls use the stored network directly.
 */
using UnityEngine;
using peldador.Utils;

namespace peldador.Ads {
    public static class InterstitialManager {
        private const float INTERSTITIAL_TIMEOUT_TIME = 10f;
        /// <summary>
        /// The default of -1 means every failure meets the threshold, so the network is
        /// reinitialized after each one.
        /// </summary>
        private const int NUMBER_OF_FAILS_TO_NOT_RETRY = -1;

        private static int sActualNumberOfFailures = 0;
        private static int sNumberOfFailsToRetry = 0;

        private static bool sIsInitialized = false;

        private static bool _sIsShowingInterstitial = false;

        public static bool IsShowingInterstitial {
            get { return _sIsShowingInterstitial; }
        }

        private static IInterstitialNetwork sInterstitialNetwork;

        public static bool IsTesting { get; set; }

        public static void Initialize(IInterstitialNetwork interstitialNetwork, int numberOfFailsToRetry = NUMBER_OF_FAILS_TO_NOT_RETRY) {
            // Later calls are ignored, so the first network and retry count stay in effect.
            if (!sIsInitialized) {
                sIsInitialized = true;
                sNumberOfFailsToRetry = numberOfFailsToRetry;
                sInterstitialNetwork = interstitialNetwork;

                sInterstitialNetwork.OnCloseInterstitial += sInterstitialNetwork_OnCloseInterstitial;
                sInterstitialNetwork.OnFailToGetInterstitialAd += sInterstitialNetwork_OnFailToGetInterstitialAd;
                sInterstitialNetwork.Initialize();
            }
        }

        static void sInterstitialNetwork_OnFailToGetInterstitialAd() {
            sActualNumberOfFailures++;
            // Example: with a threshold of 3, the third consecutive failure resets the count to
            // zero and reinitializes the network; a close also resets the count.
            if (sActualNumberOfFailures >= sNumberOfFailsToRetry) {
                sActualNumberOfFailures = 0;
                sInterstitialNetwork.Initialize();
            }
        }

        static void sInterstitialNetwork_OnCloseInterstitial() {
            sActualNumberOfFailures = 0;
            _sIsShowingInterstitial = false;
        }

        public static void CacheInterstitial(string information = null) {
            sInterstitialNetwork.CacheInterstitial(information, IsTesting);
        }

        public static void ShowInterstitial(string information = null) {
            _sIsShowingInterstitial = true;
            // Clears the showing flag after INTERSTITIAL_TIMEOUT_TIME even if no close event
            // arrives.
            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, OnInterstitialTimeout, 1u, INTERSTITIAL_TIMEOUT_TIME);
            sInterstitialNetwork.ShowInterstitial(information, IsTesting);
        }

        static void OnInterstitialTimeout() {
            _sIsShowingInterstitial = false;
        }
    }
}
