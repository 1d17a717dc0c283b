/*
 * Routes interstitial and rewarded video requests to a list of ad providers, using the first
 * provider whose ad is cached. Init splits the providers by interface and subscribes to video
 * start and finish events. Those events drive IsShowingVideo, the cooldown manager and the actions
 * given to SetVideoActions. Update advances the interstitial cooldown clock and periodically asks
 * every provider to cache ads, pausing that caching while an interstitial is in progress. An
 * interstitial is offered to providers in order, and the attempt ends on the provider's callback
 * or on a timeout, whichever comes first.
 */
using System.Linq;
using peldador.Utils;

using System;
using System.Collections.Generic;

using UnityEngine;

namespace peldador.Ads {
    public class AdsMediator : MonoBehaviour {
        #region Nested types

        /// <summary>
        /// Event data carrying a single success flag fixed at construction.
        /// </summary>
        public class VideoResultEventArgs : EventArgs {
            public bool Success { get; private set; }

            public VideoResultEventArgs(bool success) {
                Success = success;
            }
        }

        #endregion

        /// <summary>
        /// Set by the static constructor, so the first use of the type creates the mediator's
        /// GameObject.
        /// </summary>
        public static AdsMediator Instance { get; private set; }

        #region Constants
        private const float DEFAULT_INTERSTITIAL_SHOW_COOLDOWN = 60f;
        private const float CACHE_INTERVAL = 27f;
        private const float JUST_INTERACTED_TIMEOUT = 2f;
        private const float PROVIDER_RETURN_TIMEOUT = 3f;
        #endregion

        #region Variables

        // Publicas

        public bool IsShowingVideo { get; private set; }
        public bool IsShowingInterstitial { get; private set; }

        /// <summary>
        /// True once the time since the last interstitial returned reaches the cooldown; the
        /// counter starts at zero, so the first interstitial waits a full cooldown (60 by default).
        /// </summary>
        public bool ReadyToShowInterstitial {
            get { return mShowInterstitialElapsed >= mInterstitialShowCooldown; }
        }

        /// <summary>
        /// True within JUST_INTERACTED_TIMEOUT of the last interstitial return, and also just after
        /// start, since the counter begins at zero.
        /// </summary>
        public bool JustInteractedWithInterstitial {
            get { return mShowInterstitialElapsed <= JUST_INTERACTED_TIMEOUT; }
        }

        public bool HasVideoProviders {
            get {
                return mVideoProvidersArray.Count > 0;
            }
        }

        public bool HasInterstitialProviders {
            get {
                return mInterstitialProviderArray.Count > 0;
            }
        }

        // Internals

        private float mInterstitialShowCooldown = DEFAULT_INTERSTITIAL_SHOW_COOLDOWN;
        /// <summary>
        /// Starts above CACHE_INTERVAL so the first Update caches at once instead of waiting 27.
        /// </summary>
        private float mCacheElapsed = CACHE_INTERVAL + 1f;

        /// <summary>
        /// Cleared while an interstitial is being shown so Update does not start caching mid-show.
        /// </summary>
        private bool mCaching = true;

        private List<IInterstitialProvider> mInterstitialProviderArray;
        private List<IVideoProvider> mVideoProvidersArray;

        private float mShowInterstitialElapsed;
        private bool mInitialized;

        private SchedulePayload mProviderReturnTimeOutRoutine;
        /// <summary>
        /// Guards InterstitialProviderReturn so that only the first of the provider callback and
        /// the timeout is handled.
        /// </summary>
        private bool mWaitingProviderReturn = false;

        private Action mVideoStartedAction;
        private Action mVideoFinishedAction;
        private Action<bool> mVideoResultAction;

        private BaseVideoCooldownManager mVideoCooldownManager;
        #endregion

        #region Lifecycle
        void Awake() {
            // Keeps the mediator alive across scene loads.
            DontDestroyOnLoad(this);

            IsShowingInterstitial = false;
            IsShowingVideo = false;
        }

        static AdsMediator() {
            Instance = new GameObject("AdsMediator").AddComponent<AdsMediator>();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Must run before any ad can show, because every show and availability method checks
        /// mInitialized. A provider implementing both interfaces lands in both lists, and list
        /// order sets priority.
        /// </summary>
        public void Init(List<IAdProvider> adsProviderArray, float interstitialShowCooldown = DEFAULT_INTERSTITIAL_SHOW_COOLDOWN) {
            mInterstitialProviderArray = new List<IInterstitialProvider>(
                adsProviderArray.Where(adProvider => adProvider is IInterstitialProvider).Select(interstitialProvider => interstitialProvider as IInterstitialProvider));

            mVideoProvidersArray = new List<IVideoProvider>(
                adsProviderArray.Where(adProvider => adProvider is IVideoProvider).Select(interstitialProvider => interstitialProvider as IVideoProvider));

            // Only video providers are subscribed to start and finish events; interstitials report
            // through the callback instead.
            mVideoProvidersArray.ForEach((videoProvider) => {
                videoProvider.VideoStarted += HandleVideoStarted;
                videoProvider.VideoFinished += HandleVideoFinished;
            });

            mInterstitialShowCooldown = interstitialShowCooldown;
            mInitialized = true;
        }

        public void SetVideoActions(Action videoStartedAction, Action videoFinishedAction, Action<bool> videoResultAction) {
            mVideoStartedAction = videoStartedAction;
            mVideoFinishedAction = videoFinishedAction;
            mVideoResultAction = videoResultAction;
        }

        public void SetVideoCooldownManager(BaseVideoCooldownManager videoCooldownManager) {
            mVideoCooldownManager = videoCooldownManager;
        }

        public void ShowInterstitial(InterstitialResultHandler callback) {
            // When not ready or not initialized, the request is dropped and the callback never
            // runs.
            if (ReadyToShowInterstitial && mInitialized) {
                mCaching = false;
                IsShowingInterstitial = true;
                InternalShowInterstitial(0, callback);
            }
        }

        /// <summary>
        /// Walks providers recursively from index, skipping uncached ones; past the end it
        /// re-enables caching and reports failure with a null provider type. Example: with three
        /// providers and only the third cached, indices 0 and 1 are skipped and index 2 shows.
        /// </summary>
        private void InternalShowInterstitial(int index, InterstitialResultHandler callback) {
            InterstitialResult failureResult = InterstitialResult.CreateFromFailure();
            if (index < mInterstitialProviderArray.Count) {
                if (mInterstitialProviderArray[index].IsInterstitialCached()) {
                    mWaitingProviderReturn = true;
                    // Arms a fallback that reports failure for this provider if it has not
                    // answered within PROVIDER_RETURN_TIMEOUT.
                    mProviderReturnTimeOutRoutine = GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, () => InterstitialProviderReturn(index, callback, failureResult), 1u, PROVIDER_RETURN_TIMEOUT);
                    mInterstitialProviderArray[index].ShowInterstitial((result) => InterstitialProviderReturn(index, callback, result));
                }
                else {
                    InternalShowInterstitial(index + 1, callback);
                }
            }
            else {
                mCaching = true;
                IsShowingInterstitial = false;
                callback(failureResult, null);
            }
        }

        /// <summary>
        /// Handles whichever arrives first, the provider's result or the timeout's failure;
        /// clearing the flag makes the later one do nothing. Resetting mShowInterstitialElapsed
        /// restarts the cooldown, and resetting mCacheElapsed delays the next cache by a full
        /// interval.
        /// </summary>
        private void InterstitialProviderReturn(int index, InterstitialResultHandler callback, InterstitialResult result) {
            if (mWaitingProviderReturn) {
                var provider = mInterstitialProviderArray[index];
                var providerType = provider.GetType();

                mWaitingProviderReturn = false;
                if (mProviderReturnTimeOutRoutine != null) {
                    mProviderReturnTimeOutRoutine.Stop();
                    mProviderReturnTimeOutRoutine = null;
                }

                mShowInterstitialElapsed = 0f;
                mCacheElapsed = 0f;
                mCaching = true;

                IsShowingInterstitial = false;
                callback(result, providerType);
            }
        }

        /// <summary>
        /// Asks every provider to cache both interstitials and videos; does nothing before Init.
        /// </summary>
        private void Cache() {
            if (mInitialized) {
                for (int i = 0; i < mInterstitialProviderArray.Count; i++) {
                    mInterstitialProviderArray[i].CacheInterstitial();
                }
                for (int i = 0; i < mVideoProvidersArray.Count; i++) {
                    mVideoProvidersArray[i].CacheVideo();
                }
            }
        }

        #endregion

        #region Private methods
        void Update() {
            // Clamps the counter just above the larger of the cooldown and the just-interacted
            // window so it cannot grow without bound. With a cooldown of 60 it stops at 61, which
            // still satisfies ReadyToShowInterstitial and not JustInteractedWithInterstitial.
            mShowInterstitialElapsed = Mathf.Min(mShowInterstitialElapsed + Time.deltaTime, Mathf.Max(mInterstitialShowCooldown, JUST_INTERACTED_TIMEOUT) + 1f);

            mCacheElapsed += Time.deltaTime;
            // Fires every CACHE_INTERVAL while caching is enabled. While caching is paused the
            // counter keeps growing, so when caching resumes without a reset, as after all
            // providers fail, it can run on the next frame.
            if (mCacheElapsed >= CACHE_INTERVAL && mCaching) {
                Cache();
                mCacheElapsed = 0f;
            }
        }

        public bool IsInterstitialAvailable() {
            if (mInitialized) {

                for (int i = 0; i < mInterstitialProviderArray.Count; i++) {
                    if (mInterstitialProviderArray[i].IsInterstitialCached()) {
                        return true;
                    }
                }

            }

            return false;
        }

        public bool IsVideoAvailable() {
            if (mInitialized) {
                for (int i = 0; i < mVideoProvidersArray.Count; i++) {
                    if (CanShowVideo(mVideoProvidersArray[i])) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A video qualifies when it is cached and, if a cooldown manager is set, that manager
        /// allows it; without a manager the cache alone decides.
        /// </summary>
        private bool CanShowVideo(IVideoProvider videoProvider) {
            return videoProvider.IsVideoCached() && (mVideoCooldownManager == null || mVideoCooldownManager.CanShow(videoProvider));
        }

        /// <summary>
        /// Shows the first qualifying provider in list order. The result goes first to the action
        /// from SetVideoActions, then to the handler along with the provider type. If no provider
        /// qualifies, nothing is shown and the handler is not called.
        /// </summary>
        public void ShowVideo(VideoResultHandler videoResultHandler) {
            if (mInitialized) {
                for (int i = 0; i < mVideoProvidersArray.Count; i++) {
                    var provider = mVideoProvidersArray[i];
                    if (CanShowVideo(provider)) {
                        provider.ShowVideo(result => {
                            mVideoResultAction(result.Success);
                            videoResultHandler(result, provider.GetType());
                        });
                        break;
                    }
                }
            }
        }

        #endregion

        #region Video Events Handling

        /// <summary>
        /// The sender is cast to IVideoProvider for the cooldown manager. The started and finished
        /// actions are invoked without a null check, so SetVideoActions must be called before a
        /// video plays.
        /// </summary>
        private void HandleVideoStarted(object sender, EventArgs e) {
            IsShowingVideo = true;

            if (mVideoCooldownManager != null)
                mVideoCooldownManager.RegisterDisplay((IVideoProvider)sender);

            mVideoStartedAction();
        }

        private void HandleVideoFinished(object sender, EventArgs e) {
            IsShowingVideo = false;
            mVideoFinishedAction();
        }

        #endregion
    }
}
