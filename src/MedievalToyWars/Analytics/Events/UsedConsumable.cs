/*
 * Builds an analytics event for using a consumable. The consumable appears in the event name, and
 * the level and match outcome are sent as parameters.
 */
using UnityEngine;
using peldador.NewToyWars.Levels.Identification;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class UsedConsumable : BaseParametrizedEvent
	{
		private const string EVENT_NAME_FORMAT = "UsedConsumable_{0}";
		
		private Consumables mConsumable;
		private LevelIdentification _mLevel;
		private OutcomeValues _mOutcome;
		
		public UsedConsumable(Consumables consumable, LevelIdentification levelIdentification, OutcomeValues outcome)
		{
			mConsumable = consumable;
			_mLevel = levelIdentification;
			_mOutcome = outcome;
		}
		
		public override string EventName
		{
			get
			{
				// Formatting an enum writes its member name, so Consumables.Shield gives
				// "UsedConsumable_Shield".
				return string.Format(EVENT_NAME_FORMAT, mConsumable);
			}
		}
		
		[EventParameter]
		public string Level
		{
			get
			{
				return _mLevel.ToUnderscoreString();
			}
		}
		
		[EventParameter]
		public string Outcome
		{
			get
			{
				// Sent as the member name, for example "GameWin2Stars".
				return _mOutcome.ToString();
			}
		}
		
		/// <summary>
		/// The possible results after a consumable is used: a win with one, two or three stars, a
		/// loss, or a retry.
		/// </summary>
		public enum OutcomeValues
		{
			GameWin1Star,
			GameWin2Stars,
			GameWin3Stars,
			GameLose,
			GameRetry
		}
	}
}
