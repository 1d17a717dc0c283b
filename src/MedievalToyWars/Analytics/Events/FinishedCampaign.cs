/*
 * Event for finishing a campaign segment. It is named after the chapter or one of the chapter's
 * constraint groups and carries a parameter telling what the player did next. The constructor is
 * private, so instances come only from the two factories: one for opening another level and one
 * for closing the game.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class FinishedCampaign : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "FinishedCampaign_{0}";
        private const string OPENED_LEVEL_VALUE_FORMAT = "OpenedLevel{0}";
        private const string CLOSED_THE_GAME_VALUE = "ClosedTheGame";

        private LevelIdentification mFinishedLevelConstraint;

        private string _mFollowingAction;

        private FinishedCampaign(LevelIdentification finishedLevelConstraint, string followingAction)
        {
            mFinishedLevelConstraint = finishedLevelConstraint;
            _mFollowingAction = followingAction;
        }

        /// <summary>
        /// Resolved on every read from the chapters database. If the chapter reports a responsible
        /// constraint for the finished level, that group's friendly name is used, otherwise the
        /// chapter's own friendly name; the result follows the FinishedCampaign_ prefix.
        /// </summary>
        public override string EventName
        {
            get
            {
                string eventName = null;
                Chapter chapter = ChaptersDatabase.GetChapter(mFinishedLevelConstraint);
                LevelIdentification responsibleConstraint = chapter.GetResponsibleConstraint(mFinishedLevelConstraint);
                if (responsibleConstraint != null)
                {
                    eventName = chapter.GetGroupConstraintFriendlyName(responsibleConstraint.GroupId);
                }
                else
                {
                    eventName = chapter.FriendlyName;
                }

                return string.Format(EVENT_NAME_FORMAT, eventName);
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

        public static FinishedCampaign CreateFromOpenedLevel(LevelIdentification finishedLevelConstraint, LevelIdentification openedLevelIdentification)
        {
            // FollowingAction becomes OpenedLevel followed by the opened level in underscore form.
            return new FinishedCampaign(finishedLevelConstraint, string.Format(OPENED_LEVEL_VALUE_FORMAT, openedLevelIdentification.ToUnderscoreString()));
        }

        public static FinishedCampaign CreateFromClosedTheGame(LevelIdentification finishedLevelConstraint)
        {
            // When the game closes after the campaign, FollowingAction is the fixed ClosedTheGame
            // value.
            return new FinishedCampaign(finishedLevelConstraint, CLOSED_THE_GAME_VALUE);
        }
    }
}
