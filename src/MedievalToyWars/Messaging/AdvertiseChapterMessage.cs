namespace peldador.MedievalToyWars.Messaging
{
	using System;
	using peldador.MedievalToyWars.Analytics;
	using peldador.MedievalToyWars.Analytics.Events;
	using peldador.MedievalToyWars.Views;
	using peldador.NewToyWars;
	using peldador.NewToyWars.Levels.Identification;
	using peldador.NewToyWars.Messaging;
	using peldador.Utils.LayerSystem;

	/// <summary>
	/// This message offers the campaign closed by a group constraint, at the end of the campaign
	/// before it, in the ChapterAdvertisingView. The player's choice is reported as the end offer of
	/// a campaign or of the challenging levels, after the campaign's type.
	/// </summary>
	public class AdvertiseChapterMessage : BaseMessage
	{
		private LevelIdentification _mLevelConstraint;
		private CampaignType mCampaignType;

		// This action is an automated process that depends upon the view's callbacks firings.
		private Action mDropHangUpAction;

		public AdvertiseChapterMessage(LevelIdentification levelConstraint, CampaignType campaignType)
		{
			_mLevelConstraint = levelConstraint;
			mCampaignType = campaignType;
		}

		public LevelIdentification LevelConstraint
		{
			get { return _mLevelConstraint; }
		}

		/// <summary>
		/// A campaign unlocked since the message was queued (in the store, or by the stars) is not
		/// offered.
		/// </summary>
		public override bool NeedsToDeliver
		{
			get { return !SaveManager.IsGroupConstraintFree(_mLevelConstraint); }
		}

		/// <summary>
		/// Always returns true: the pipeline stays held until the view has finished closing, which
		/// also resumes the map's pending animations (the gate, when the campaign was bought).
		/// </summary>
		public override bool Deliver(Action dropHangUpAction)
		{
			mDropHangUpAction = dropHangUpAction;

			ChapterAdvertisingView chapterAdvertisingView = ViewLoader.Instance.LoadView(ViewsNames.ChapterAdvertisingView).GetComponent<ChapterAdvertisingView>();
			chapterAdvertisingView.OnCancel += view => ReportChoice(CampaignAdvertisingChoice.ClosedOffer);
			chapterAdvertisingView.OnPurchaseWithDiamonds += view => ReportChoice(CampaignAdvertisingChoice.PurchasedWithDiamonds);
			chapterAdvertisingView.OnPurchaseWithRealMoney += view => ReportChoice(CampaignAdvertisingChoice.PurchasedWithInApp);
			chapterAdvertisingView.OnClose += view => mDropHangUpAction();

			LayerManager.Instance.AddLayerOnTop(chapterAdvertisingView.gameObject, true, new ChapterAdvertisingDatapack(_mLevelConstraint, SellChapterIntent.FromOtherCampaignOffer, CampaignAdvertisingTextType.Advertising), false, false);

			return true;
		}

		private void ReportChoice(CampaignAdvertisingChoice choice)
		{
			if (mCampaignType == CampaignType.ChallengingLevels)
			{
				AnalyticsController.LogEventWithParameters(new OpenedChallengingLevelsEndOffer(_mLevelConstraint, choice));
			}
			else
			{
				AnalyticsController.LogEventWithParameters(new OpenedCampaignEndOffer(_mLevelConstraint, choice));
			}
		}
	}
}
