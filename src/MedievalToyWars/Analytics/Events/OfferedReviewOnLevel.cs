/*
 * Reports the player's answer to a review prompt on a given level. The level is not sent as a
 * parameter; it is formatted into the event name through its underscore string, so each level
 * yields a separate event. The answer is sent as the name of one of the three choice values.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OfferedReviewOnLevel : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME_FORMAT = "OfferedReviewOnLevel_{0}";

        #endregion

        #region Inner types

        /// <summary>
        /// Sent through ToString, so renaming a member changes the value that is reported.
        /// </summary>
        public enum ReviewChoiceValues
        {
            Sure,
            Never,
            Later
        }

        #endregion

        #region Fields

        private LevelIdentification mLevelIdentification;
        private ReviewChoiceValues _mReviewChoice;

        #endregion

        #region Constructors

        public OfferedReviewOnLevel(LevelIdentification levelIdentification, ReviewChoiceValues reviewChoice)
        {
            mLevelIdentification = levelIdentification;
            _mReviewChoice = reviewChoice;
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            // For example, a level whose underscore string is X produces OfferedReviewOnLevel_X.
            get { return string.Format(EVENT_NAME_FORMAT, mLevelIdentification.ToUnderscoreString()); }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string ReviewChoice { get { return _mReviewChoice.ToString(); } }

        #endregion
    }
}
