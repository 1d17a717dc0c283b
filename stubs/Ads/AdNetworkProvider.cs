// Stand-in for the ad networks behind AdsMediator (the rewarded video zone and the interstitial network, reached by the
// device's ad SDKs): an ad is fetched when the mediator asks to cache one and used up when shown; showing plays it over
// the frames for a few seconds of the player's time, then reports it watched (video) or shown and closed
// (interstitial). Nothing leaves the machine.
using System;
using System.Collections;
using peldador.Ads;
using UnityEngine;

public class AdNetworkProvider : IVideoProvider, IInterstitialProvider {
	// How long a video plays and an interstitial stays up, in unscaled seconds (an ad runs on while the game is paused).
	public const float VIDEO_SECONDS = 3f;
	public const float INTERSTITIAL_SECONDS = 2f;

	// The object whose coroutines play the ads, kept across scene loads.
	private sealed class AdPlayer : MonoBehaviour {
	}

	private AdPlayer mPlayer;
	private bool mVideoCached;
	private bool mInterstitialCached;

	public event EventHandler<EventArgs> VideoStarted;
	public event EventHandler<EventArgs> VideoFinished;

	public bool IsVideoCached() {
		return mVideoCached;
	}

	public void CacheVideo() {
		mVideoCached = true;
	}

	public void ShowVideo(ProviderVideoResultHandler videoResultHandler) {
		mVideoCached = false;
		Play(PlayVideo(videoResultHandler));
	}

	public bool IsInterstitialCached() {
		return mInterstitialCached;
	}

	public void CacheInterstitial() {
		mInterstitialCached = true;
	}

	public void ShowInterstitial(ProviderInterstitialResultHandler callback) {
		mInterstitialCached = false;
		Play(PlayInterstitial(callback));
	}

	private void Play(IEnumerator routine) {
		if (mPlayer == null) {
			GameObject gameObject = new GameObject("AdNetworkProvider");
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			mPlayer = gameObject.AddComponent<AdPlayer>();
		}
		mPlayer.StartCoroutine(routine);
	}

	private static IEnumerator WaitUnscaled(float seconds) {
		float end = Time.unscaledTime + seconds;
		while (Time.unscaledTime < end) {
			yield return null;
		}
	}

	private IEnumerator PlayVideo(ProviderVideoResultHandler videoResultHandler) {
		if (VideoStarted != null) {
			VideoStarted(this, EventArgs.Empty);
		}
		yield return WaitUnscaled(VIDEO_SECONDS);
		if (VideoFinished != null) {
			VideoFinished(this, EventArgs.Empty);
		}
		videoResultHandler(new VideoResult(true));
	}

	private IEnumerator PlayInterstitial(ProviderInterstitialResultHandler callback) {
		yield return WaitUnscaled(INTERSTITIAL_SECONDS);
		callback(InterstitialResult.CreateFromSuccess(false));
	}
}
