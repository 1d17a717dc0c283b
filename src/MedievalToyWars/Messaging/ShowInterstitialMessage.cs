namespace peldador.MedievalToyWars.Messaging
{
	using System;
	using peldador.NewToyWars.Messaging;
	using peldador.MedievalToyWars.Analytics.Events;
	using peldador.MedievalToyWars.Analytics;

	/// <summary>
	/// This message shows an interstitial on the map screen.
	/// </summary>
	public class ShowInterstitialMessage : BaseMessage
	{
		// This action is an automated process that depends upon the view's callbacks firings.
		private Action mHangUpAction;

		public override bool NeedsToDeliver
		{
			get
			{
				// Reading this property has a side effect. Every read without an available ad logs
				// TimeToShowInterstitial.
				bool hasInterstitialAvailable = this.HasInterstitialAvailable();
				if (!hasInterstitialAvailable)
				{
					AnalyticsController.LogEventWithParameters(new TimeToShowInterstitial());
				}
				return hasInterstitialAvailable;
			}
		}

		/// <summary>
		/// The message is designed to execute after every other one on a level finish.
		/// </summary>
		public override int Priority
		{
			get
			{
				// -999 keeps this message behind any message with a higher priority value.
				return -999;
			}
		}

		// Simply evaluates if an interstitial is available
		private bool HasInterstitialAvailable()
		{
			InterstitialVerificationResult interstitialAndInternetAvailable = AdsManager.IsInterstitialAndInternetAvailable();
			return interstitialAndInternetAvailable == InterstitialVerificationResult.CanShow;
		}

		public override bool Deliver(Action dropHangUpAction)
		{
			mHangUpAction = dropHangUpAction;
			// The pipeline is released from the ad callback whatever the result. When no ad is
			// shown, Deliver returns false.
			bool showedInterstitial = AdsManager.TryShowInterstitial(InterstitialScenario.Map, delegate(peldador.Ads.InterstitialResult success, Type provider)
			{
				mHangUpAction();
			});

			if (showedInterstitial)
			{
				return true;
			}

			return false;
		}
	}
}
