/*
 * Wraps the ad mediator singleton in static calls that the game uses to show rewarded videos and
 * interstitials. Initialize registers one provider, the interstitial cooldown, a slot-based video
 * cooldown manager backed by persistence, and the three video callbacks defined here, so it has to
 * run before any TryShow call. When a video starts, sound is muted if it was audible and a waiting
 * popup is pushed; when the video finishes, both are undone, with the two static fields as the
 * state shared between the handlers. The TryShow methods check connectivity and availability
 * first, show a popup or log a failure event when they cannot show, and wrap the caller's callback
 * so analytics are logged before it runs.
 */
using System;
using System.Collections.Generic;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Views;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;
using peldador.Ads;
using peldador.NewToyWars;

namespace peldador.MedievalToyWars
{
    public static class AdsManager
    {
        /// <summary>
        /// Raised at the end of VideoStarted, after the sound is muted and the waiting popup is on
        /// top.
        /// </summary>
        public static event Action OnVideoStart;
        /// <summary>
        /// Raised at the end of VideoFinished, after the sound is restored and the waiting popup is
        /// removed.
        /// </summary>
        public static event Action OnVideoFinish;

        /// <summary>
        /// True only when VideoStarted itself muted the sound, so VideoFinished unmutes only in
        /// that case and does not override a mute that was already on.
        /// </summary>
        private static bool sForcedMute = false;
        /// <summary>
        /// The waiting popup shown while a video plays, or null when none is open, which makes a
        /// repeated CloseVideoLoadingPopup call do nothing.
        /// </summary>
        private static GameObject sLoadingLayerForVideos = null;

        public static void Initialize()
        {
            // The interstitial cooldown constant goes to the mediator, whose
            // ReadyToShowInterstitial is later checked in IsInterstitialAndInternetAvailable.
            AdsMediator.Instance.Init(new List<IAdProvider> { new AdNetworkProvider() }, GameConstants.INTERSTITIAL_COOLDOWN);
            // Video cooldown is tracked per slot, using a video count per slot, a cooldown
            // expressed in ticks, and the persistence manager.
            AdsMediator.Instance.SetVideoCooldownManager(new SlotVideoCooldownManager(
                GameConstants.NUMBER_OF_VIDEOS_IN_SLOT, GameConstants.VIDEO_COOLDOWN_IN_TICKS, PersistenceBridge.PersistenceManager));
            // Hooks the start, finish and result handlers below into the mediator; without this
            // call the mute, the waiting popup and the watched-video counter never run.
            AdsMediator.Instance.SetVideoActions(VideoStarted, VideoFinished, OnVideoSuccess);
        }

        private static void VideoStarted()
        {
            // Registers the video offer with the reward manager before muting or showing anything.
            VideoRewardManager.RegisterVideoOffer();

            // muta ao iniciar o vídeo
            if (!SoundController.IsMuted())
            {
                SoundController.Mute(true, false);
                sForcedMute = true;
            }

            // Mostra o layer de loading até o vídeo ser finalizado.
            sLoadingLayerForVideos = ViewLoader.Instance.LoadView(ViewsNames.PopupView);

            // The loaded view must carry a PopupView component, whose close button gets a 10f
            // timeout before the layer is pushed.
            PopupView popupView = sLoadingLayerForVideos.GetComponent<PopupView>();
            popupView.SetCloseButtonTimeout(10f);

            // Pushes a tiny waiting popup with the localized loading text; the reference kept in
            // sLoadingLayerForVideos is what VideoFinished removes later.
            LayerManager.Instance.AddLayerOnTop(sLoadingLayerForVideos, true,
                new PopupDatapack(PopupType.Waiting, PopupSizes.Tiny, LocalizationManager.GetText("INTERFACE", "LOADING_VIDEO_TEXT")), false, false);

            if (OnVideoStart != null)
            {
                OnVideoStart();
            }
        }

        /// <summary>
        /// Called by the mediator when the video closes; undoes the forced mute and removes the
        /// waiting popup before notifying subscribers.
        /// </summary>
        private static void VideoFinished()
        {
            // desmuta ao fechar o vídeo
            if (sForcedMute)
            {
                SoundController.Mute(false, false);
                sForcedMute = false;
            }

            CloseVideoLoadingPopup();

            if (OnVideoFinish != null)
            {
                OnVideoFinish();
            }
        }

        /// <summary>
        /// Only a successful result increments the lifetime watched-video counter, by one;
        /// AnalyticsController later reports this counter.
        /// </summary>
        private static void OnVideoSuccess(bool success)
        {
            if (success) 
            {
                ValuesAccountant.IncrementTotalVideosEverWatched(1);
            }
        }

        private static void CloseVideoLoadingPopup()
        {
            // Fecha o popup de aguardando o vídeo, caso ele ainda esteja aberto
            if (sLoadingLayerForVideos != null)
            {
                LayerManager.Instance.RemoveLayer(sLoadingLayerForVideos, false, true);
                sLoadingLayerForVideos = null;
            }
        }

        /// <summary>
        /// Only NotReachable counts as offline; any reachable state passes, even though that does
        /// not prove a request will succeed.
        /// </summary>
        private static bool IsInternetAvailable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        // Mostra um vídeo. Retorna true se mostrou (requer que esteja disponível).
        public static bool TryShowVideo(VideoScenario videoScenario, VideoResultHandler callback)
        {
            // Connectivity is checked before availability, so an offline player always gets the
            // connection error popup, even when a video is available.
            if (IsInternetAvailable())
            {
                if (AdsMediator.Instance.IsVideoAvailable())
                {
                    // The caller's callback is wrapped: on success a WatchedVideo event tagged
                    // with the scenario is logged, then the callback receives the same result and
                    // provider in either case; a null callback is allowed.
                    AdsMediator.Instance.ShowVideo((videoResult, provider) =>
                        {
                            if (videoResult.Success)
                            {
                                AnalyticsController.LogEventWithParameters(new WatchedVideo(videoScenario));
                            }

                            if (callback != null)
                            {
                                callback(videoResult, provider);
                            }
                        });

                    // True means the video was requested, not that it was watched; the outcome
                    // arrives later through the callback.
                    return true;
                }
                else
                {
                    // O vídeo não está disponível
                    
                    GameObject popupLayer = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
                    // Both failure branches push a simple message popup, with a size argument of
                    // 350 and a localized text, and then fall through to return false.
                    LayerManager.Instance.AddLayerOnTop(popupLayer, true,
                        new PopupDatapack(
                            PopupType.SimpleMessage, 350, LocalizationManager.GetText("INTERFACE", "NO_VIDEO_AVAILABLE_TEXT")), false, false);
                    
                }
            }
            else
            {
                // Sem internet
                // Lança o popup que explica que não há internet.
                GameObject popupLayer = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
                LayerManager.Instance.AddLayerOnTop(popupLayer, true,
                    new PopupDatapack(
                        PopupType.SimpleMessage, 350, LocalizationManager.GetText("INTERFACE", "CONNECTION_ERROR_TEXT")), false, false);
            }
            
            // Reached only from the failure branches, and the callback is never invoked on this
            // path.
            return false;
        }

        /// <summary>
        /// Shows an interstitial only when IsInterstitialAndInternetAvailable returns CanShow; any
        /// other result logs a TimeToShowInterstitial event without a provider and returns false.
        /// </summary>
        public static bool TryShowInterstitial(InterstitialScenario scenario, InterstitialResultHandler callback)
        {
            InterstitialVerificationResult interstitialVerificationResult = IsInterstitialAndInternetAvailable();
            if (interstitialVerificationResult == InterstitialVerificationResult.CanShow)
            {
                // Se pode mostrar, mostra o interstitial
                MiniLoadingView.Show();
                // The MiniLoadingView shown just before this call is removed first in the handler,
                // whatever the outcome. On success a timing event with the provider name and a
                // ShowedInterstitial event with the click flag are logged; on failure only a
                // timing event without a provider.
                AdsMediator.Instance.ShowInterstitial((result, provider) =>
                    {
                        MiniLoadingView.Remove();
                        
                        if (result.Success)
                        {
                            AnalyticsController.LogEventWithParameters(
                                new TimeToShowInterstitial(provider.Name)
                            );
                            AnalyticsController.LogEventWithParameters(
                                new ShowedInterstitial(scenario, result.Clicked)
                            );
                        }
                        else
                        {
                            AnalyticsController.LogEventWithParameters(
                                new TimeToShowInterstitial()
                            );
                        }
                        
                        if (callback != null)
                        {
                            callback(result, provider);
                        }
                    });
                
                // As in TryShowVideo, true only means the request was made.
                return true;
            }
            else
            {
                // Se não pode mostrar, reporta que não mostrou o interstitial
                AnalyticsController.LogEventWithParameters(
                    new TimeToShowInterstitial()
                );
            }
            
            return false;
        }

        /// <summary>
        /// Reports whether any provider of this kind is registered, regardless of connectivity or
        /// cooldown.
        /// </summary>
        public static bool SupportsVideo()
        {
            return AdsMediator.Instance.HasVideoProviders;
        }

        public static bool SupportsInterstitial()
        {
            return AdsMediator.Instance.HasInterstitialProviders;
        }

        /// <summary>
        /// Runs the same checks as TryShowVideo without the popups, so callers can decide whether
        /// to offer a video.
        /// </summary>
        public static bool IsVideoAndInternetAvailable()
        {
            return IsInternetAvailable() && AdsMediator.Instance.IsVideoAvailable();
        }

        // Verifica se o interstitial e a internet estão disponíveis
        public static InterstitialVerificationResult IsInterstitialAndInternetAvailable()
        {
            // Checks run in a fixed order and the first one that fails decides the result:
            // provider support, purchased no-ads, connectivity, mediator cooldown, cached ad. For
            // example, an offline player who bought no-ads gets HasNoAdsPurchased, not
            // NoInternetConnection.
            if (!SupportsInterstitial())
            {
                return InterstitialVerificationResult.DoesNotSupportInterstitials;
            }

            if (SaveManagerAdditions.HasNoAds())
            {
                return InterstitialVerificationResult.HasNoAdsPurchased;
            }

            if (IsInternetAvailable())
            {
                // Se o mediator não está em cooldown
                if (AdsMediator.Instance.ReadyToShowInterstitial)
                {
                    // E se há um interstitial disponível
                    if (AdsMediator.Instance.IsInterstitialAvailable())
                    {
                        // Então podemos lançar o interstitial
                        return InterstitialVerificationResult.CanShow;
                    }

                    // O interstitial não está em cooldown, mas não está disponível
                    return InterstitialVerificationResult.NoInterstitialCached;
                }

                // O interstitial ainda está em cooldown
                return InterstitialVerificationResult.InCooldown;
            }
        
            return InterstitialVerificationResult.NoInternetConnection;
        }
    }
}
