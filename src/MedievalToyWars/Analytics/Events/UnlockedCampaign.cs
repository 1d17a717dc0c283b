/*
 * Describes the analytics event sent when a campaign chapter is unlocked. The event name carries
 * the friendly name of the chapter's group, and the parameters give the unlock method and the star
 * and amethyst counts as ranges. The constructor only stores its inputs, so the chapter lookup and
 * all text are worked out each time a property is read.
 */
using UnityEngine;
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using peldador.NewToyWars.Databases;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class UnlockedCampaign : BaseParametrizedEvent
	{
		private const string EVENT_NAME_FORMAT = "UnlockedCampaign_{0}";
		private const string NULL_CURRENCY_NAME = "InApp";
		
		/// <summary>
		/// Static, so every instance shares it; the static constructor fills it once before the
		/// type is first used.
		/// </summary>
		private static readonly LimitGenerator CURRENCY_LIMIT_GENERATOR;
		
		private LevelIdentification mLevelConstraint;
		private int mNumberOfStars;
		private int mNumberOfAmethysts;
		private string _mCurrency;
		
		public UnlockedCampaign(LevelIdentification levelConstraint, string currency, int numberOfStars, int numberOfAmethysts)
		{
			mLevelConstraint = levelConstraint;
			mNumberOfStars = numberOfStars;
			mNumberOfAmethysts = numberOfAmethysts;
			_mCurrency = currency;
		}
		
		static UnlockedCampaign()
		{
			CURRENCY_LIMIT_GENERATOR = new LimitGenerator();
			// Registers the ranges 0-20, 21-40, 41-60, 61-80 and 81-100, then an open-ended range
			// from 101.
			CURRENCY_LIMIT_GENERATOR.AddLimit(0, 20);
			CURRENCY_LIMIT_GENERATOR.AddLimit(21, 40);
			CURRENCY_LIMIT_GENERATOR.AddLimit(41, 60);
			CURRENCY_LIMIT_GENERATOR.AddLimit(61, 80);
			CURRENCY_LIMIT_GENERATOR.AddLimit(81, 100);
			CURRENCY_LIMIT_GENERATOR.AddFinalLimit(101);
		}
		
		public override string EventName
		{
			get
			{
				// Looks up the chapter from the stored level constraint, then asks that chapter
				// for its group's friendly name.
				string groupConstraintFriendlyName = ChaptersDatabase.GetChapter(mLevelConstraint).GetGroupConstraintFriendlyName(mLevelConstraint.GroupId);
				return string.Format(EVENT_NAME_FORMAT, groupConstraintFriendlyName);
			}
		}
		
		[EventParameter]
		public string UnlockMethod
		{
			get
			{
				// A null currency is reported as "InApp"; any non-null string passes through
				// unchanged.
				if(_mCurrency != null)
				{
					return _mCurrency;
				}
				else
				{
					return NULL_CURRENCY_NAME;
				}
			}
		}
		
		[EventParameter]
		public string CurrentStars
		{
			get
			{
				// ToDefaultString writes a closed range as, for example, "21-40" and the open one
				// as "101+".
				return CURRENCY_LIMIT_GENERATOR.GetLimit(mNumberOfStars).ToDefaultString();
			}
		}
		
		[EventParameter]
		public string CurrentAmethysts
		{
			get
			{
				return CURRENCY_LIMIT_GENERATOR.GetLimit(mNumberOfAmethysts).ToDefaultString();
			}
		}
	}
}
