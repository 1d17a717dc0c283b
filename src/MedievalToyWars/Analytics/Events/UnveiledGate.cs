/*
 * Models the analytics event sent after a gate is revealed. It names the gate's chapter group and
 * records what the player did next. The constructor is private, so instances come only from the
 * two factory methods. These set the next-action text to either the level that was opened or a
 * closed-game marker.
 */
using UnityEngine;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Databases;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class UnveiledGate : BaseParametrizedEvent
	{
		private const string EVENT_NAME_FORMAT = "UnveiledGate_{0}";
		private const string OPENED_LEVEL_FORMAT = "OpenedLevel_{0}";
		private const string CLOSED_THE_GAME_VALUE = "ClosedTheGame";
		
		private LevelIdentification mLevelConstraint;
		private LevelIdentification mOpenedLevelIdentification;
		private string _mFollowingAction;
		
		private UnveiledGate(LevelIdentification gateLevelConstraint, string followingAction)
		{
			mLevelConstraint = gateLevelConstraint;
			_mFollowingAction = followingAction;
		}
		
		public override string EventName
		{
			get
			{
				// Puts the friendly name of the gate's chapter group into "UnveiledGate_{0}".
				return string.Format(EVENT_NAME_FORMAT, ChaptersDatabase.GetChapter(mLevelConstraint).GetGroupConstraintFriendlyName(mLevelConstraint.GroupId));
			}
		}
		
		[EventParameter]
		public string FollowingAction
		{
			get
			{
				return _mFollowingAction;
			}
		}
		
		public static UnveiledGate CreateFromOpenedLevel(LevelIdentification gateLevelConstraint, LevelIdentification openedLevelConstraint)
		{
			// Writes the opened level in its underscore form after "OpenedLevel_".
			return new UnveiledGate(gateLevelConstraint, string.Format(OPENED_LEVEL_FORMAT, openedLevelConstraint.ToUnderscoreString()));
		}
		
		public static UnveiledGate CreateFromClosedTheGame(LevelIdentification gateLevelConstraint)
		{
			// Used when the game was closed instead; the following action then reads
			// "ClosedTheGame".
			return new UnveiledGate(gateLevelConstraint, CLOSED_THE_GAME_VALUE);
		}
	}
}
