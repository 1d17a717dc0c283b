/*
 * Reports the player's choice on the end offer for challenging levels. The event name comes from
 * the friendly group-constraint name that the level's chapter in ChaptersDatabase provides. The
 * CampaignAdvertisingChoice is sent as the Action parameter in its string form.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OpenedChallengingLevelsEndOffer : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME_FORMAT = "OpenedChallengingLevelsEndOffer_{0}";

        #endregion

        #region Fields

        private LevelIdentification mLevelConstraint;
        private CampaignAdvertisingChoice _mAction;

        #endregion

        #region Constructors

        public OpenedChallengingLevelsEndOffer(LevelIdentification levelConstraint, CampaignAdvertisingChoice action)
        {
            mLevelConstraint = levelConstraint;
            _mAction = action;
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                // The chapter lookup runs each time EventName is read; nothing is cached on the
                // instance.
                var constraintName = ChaptersDatabase.GetChapter(mLevelConstraint).GetGroupConstraintFriendlyName(mLevelConstraint.GroupId);
                return string.Format(EVENT_NAME_FORMAT, constraintName);
            }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string Action { get { return _mAction.ToString(); } }

        #endregion
    }
}
