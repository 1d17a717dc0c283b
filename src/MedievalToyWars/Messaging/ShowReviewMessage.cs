namespace peldador.MedievalToyWars.Messaging
{
	using System;
	using System.Collections.Generic;
	using peldador.NewToyWars.Levels.Identification;
	using peldador.NewToyWars.Messaging;
	using peldador.MedievalToyWars.Analytics.Events;
	using peldador.MedievalToyWars.Views;
	using peldador.Utils;
	using peldador.Utils.LayerSystem;
	using peldador.Utils.Review;
	using UnityEngine;

	/// <summary>
	/// This message shows a popup asking if the user enjoys the game.
	/// </summary>
	public class ShowReviewMessage : BaseMessage
	{
		private bool mShowNeverButton;
		private GameObject mPopup;

		private LevelIdentification mLevelPlayed;

		// This action is used to control the resuming of other pipelined messages.
		private Action mHangUpAction;

		public ShowReviewMessage(LevelIdentification levelPlayed, bool showNeverButton)
		{
			mShowNeverButton = showNeverButton;
			mLevelPlayed = levelPlayed;
		}

		public override bool NeedsToDeliver
		{
			get
			{
				// The popup is offered only when online and when a review method exists and is
				// supported.
				return (Application.internetReachability != NetworkReachability.NotReachable) && ReviewManager.HasReviewMethod && ReviewManager.SupportsReview();
			}
		}

		public override bool Deliver(Action hangUpAction)
		{
			this.mHangUpAction = hangUpAction;
			this.mPopup = ViewLoader.Instance.LoadView(ViewsNames.PopupView);

			var buttons = new List<PopupDatapack.ButtonDefinition>();
			// First check if the "NEVER" button is present in popup
			if(this.mShowNeverButton)
			{
				buttons.Add(
					new PopupDatapack.ButtonDefinition(
						LocalizationManager.GetText("INTERFACE", "NEVER_TEXT").ToUpperInvariant(),
						this.OnNeverClick,
						false));
			}

			buttons.AddRange(new[]
			{
				new PopupDatapack.ButtonDefinition(
					LocalizationManager.GetText("INTERFACE", "LATER_TEXT").ToUpperInvariant(),
					this.OnLaterClick,
					true),

				new PopupDatapack.ButtonDefinition(
					LocalizationManager.GetText("INTERFACE", "SURE_TEXT").ToUpperInvariant(),
					this.OnYesClick,
					false)
			});

			// GetReviewText advances and saves the rotating index, so each popup shows the next
			// text.
			LayerManager.Instance.AddLayerOnTop(
				this.mPopup,
				true,
				new PopupDatapack(
					this.mShowNeverButton
						? PopupType.ThreeButtons
						: PopupType.TwoButtons,
					PopupSizes.Medium,
					ReviewTextProvider.GetReviewText(),
					this.OnCloseView,
					buttons.ToArray()),
				false,
				false);
		    return true;
		}

		// Simply cancels the review forever option
		private void CancelReviewForever()
		{
			SaveManagerAdditions.SetShouldNeverOfferReview(true);
		}

		// Sets the user as uninterested in reviewing and broadcasts a related event
		private void OnNeverClick()
		{
			this.CancelReviewForever();
			this.CloseView();
			this.BroadcastOfferedReviewEvent(OfferedReviewOnLevel.ReviewChoiceValues.Never);
		}

		// Flags the level as already reviewed and broadcasts a related event
		private void OnLaterClick()
		{
			// Later only flags this level, so the review can still be offered after other levels.
			SaveManagerAdditions.SetOfferedReviewInLevel(mLevelPlayed, true);
			this.CloseView();
			this.BroadcastOfferedReviewEvent(OfferedReviewOnLevel.ReviewChoiceValues.Later);
		}

		// Opens the user's review intent and broadcasts a related event. Also removes interstitial from the remaining messages in the single-level pipeline.
		private void OnYesClick()
		{
			ReviewManager.OpenIntent();
			// Drops queued interstitials so that no ad follows the user leaving for the review.
			MapMessageCentral.Instance.Remove(message => message is ShowInterstitialMessage);
			// Sure also stops all future offers, just as Never does.
			this.CancelReviewForever();
			this.CloseView();
			this.BroadcastOfferedReviewEvent(OfferedReviewOnLevel.ReviewChoiceValues.Sure);
		}

		private void CloseView()
		{
			LayerManager.Instance.RemoveLayer(this.mPopup, false, true);
		}

		// In any case of closing the popup, release the hung up pipeline.
		private void OnCloseView()
		{
			// The button handlers only close the view. The pipeline is released here, through the
			// popup's close callback.
			this.mHangUpAction();
		}

		private void BroadcastOfferedReviewEvent(OfferedReviewOnLevel.ReviewChoiceValues reviewChoice)
		{
		}
	}
}
