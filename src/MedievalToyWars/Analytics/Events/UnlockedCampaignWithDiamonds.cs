/*
 * Builds the analytics event for a chapter bought with diamonds. The name includes the chapter
 * group's friendly name, and the parameters give the sell intent and the star and amethyst totals
 * as ranges. Nothing is computed in the constructor; each property builds its text when it is
 * read.
 */
using UnityEngine;
using peldador.Analytics;
using peldador.Utils;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Databases;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class UnlockedCampaignWithDiamonds : BaseParametrizedEvent
	{
		private const string EVENT_NAME_FORMAT = "UnlockedCampaignWithDiamonds_{0}";
		
		private static readonly LimitGenerator CHAPTER_CURRENCY_LIMIT_GENERATOR;
		
		private LevelIdentification mLevelConstraint;
		private int mCurrentStars;
		private int mCurrentAmethysts;
		private SellChapterIntent _mSellChapterIntent;
		
		public UnlockedCampaignWithDiamonds(LevelIdentification levelConstraint, SellChapterIntent sellChapterIntent, int currentStars, int currentAmethysts)
		{
			mLevelConstraint = levelConstraint;
			mCurrentStars = currentStars;
			mCurrentAmethysts = currentAmethysts;
			_mSellChapterIntent = sellChapterIntent;
		}
		
		/// <summary>
		/// Runs once for the type. It sets up the same ranges as the other unlock events: 0-20
		/// through 81-100, then 101 and above with no upper bound.
		/// </summary>
		static UnlockedCampaignWithDiamonds()
		{
			CHAPTER_CURRENCY_LIMIT_GENERATOR = new LimitGenerator();
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(0, 20);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(21, 40);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(41, 60);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(61, 80);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(81, 100);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddFinalLimit(101);
		}
		
		public override string EventName
		{
			get
			{
				// The chapter is looked up through the stored constraint, and its friendly group
				// name is put into "UnlockedCampaignWithDiamonds_{0}".
				string groupConstraintFriendlyName = ChaptersDatabase.GetChapter(mLevelConstraint).GetGroupConstraintFriendlyName(mLevelConstraint.GroupId);
				return string.Format(EVENT_NAME_FORMAT, groupConstraintFriendlyName);
			}
		}
		
		[EventParameter]
		public string Origin
		{
			get
			{
				// Reported as the ToString text of the stored intent.
				return _mSellChapterIntent.ToString();
			}
		}
		
		[EventParameter]
		public string CurrentStars
		{
			get
			{
				// The text comes from ToDefaultString, so a closed range reads like "41-60" and
				// the open one reads "101+".
				return CHAPTER_CURRENCY_LIMIT_GENERATOR.GetLimit(mCurrentStars).ToDefaultString();
			}
		}
		
		[EventParameter]
		public string CurrentAmethysts
		{
			get
			{
				return CHAPTER_CURRENCY_LIMIT_GENERATOR.GetLimit(mCurrentAmethysts).ToDefaultString();
			}
		}
	}
}
