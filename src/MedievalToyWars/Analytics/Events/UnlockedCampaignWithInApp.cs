/*
 * Builds the analytics event for a chapter bought with a real-money purchase. The name includes
 * the chapter group's friendly name, and the parameters give the origin and the star and amethyst
 * totals as ranges. The constructor only stores its inputs; each property builds its text when it
 * is read.
 */
using UnityEngine;
using peldador.Analytics;
using peldador.Utils;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Databases;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class UnlockedCampaignWithInApp : BaseParametrizedEvent
	{
		private const string EVENT_NAME_FORMAT = "UnlockedCampaignWithInApp_{0}";
		
		private static readonly LimitGenerator CHAPTER_CURRENCY_LIMIT_GENERATOR;
		
		private LevelIdentification mLevelConstraint;
		private int mCurrentStars;
		private int mCurrentAmethysts;
		private SellChapterIntent _mOrigin;
		
		public UnlockedCampaignWithInApp(LevelIdentification levelConstraint, SellChapterIntent origin, int currentStars, int currentAmethysts)
		{
			mLevelConstraint = levelConstraint;
			mCurrentStars = currentStars;
			mCurrentAmethysts = currentAmethysts;
			_mOrigin = origin;
		}
		
		/// <summary>
		/// Fills the shared ranges once, before first use: 0-20, 21-40, 41-60, 61-80, 81-100, and
		/// 101 upward with no upper limit.
		/// </summary>
		static UnlockedCampaignWithInApp()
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
				// Reads the friendly name from the chapter that owns the stored constraint's
				// group, at the time the name is requested.
				string groupConstraintFriendlyName = ChaptersDatabase.GetChapter(mLevelConstraint).GetGroupConstraintFriendlyName(mLevelConstraint.GroupId);
				return string.Format(EVENT_NAME_FORMAT, groupConstraintFriendlyName);
			}
		}
		
		[EventParameter]
		public string Origin
		{
			get
			{
				// The origin is sent as its ToString text.
				return _mOrigin.ToString();
			}
		}
		
		[EventParameter]
		public string CurrentStars
		{
			get
			{
				// Rendered by ToDefaultString, for example "61-80" or "101+".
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
