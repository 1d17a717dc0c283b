/*
 * Reports the player's choice on the campaign end offer. The event name is not built from the
 * level directly. It uses the friendly name that the level's chapter in ChaptersDatabase gives to
 * the level's group constraint. The choice is sent in its ToString form.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OpenedCampaignEndOffer : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME_FORMAT = "OpenedCampaignEndOffer_{0}";

        #endregion

        #region Fields

        private LevelIdentification mLevelConstraint;
        private CampaignAdvertisingChoice _mAction;

        #endregion

        #region Constructors

        public OpenedCampaignEndOffer(LevelIdentification levelConstraint, CampaignAdvertisingChoice action)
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
                // Looked up on every read of EventName, so the name reflects the database at the
                // moment of sending rather than at construction.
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
