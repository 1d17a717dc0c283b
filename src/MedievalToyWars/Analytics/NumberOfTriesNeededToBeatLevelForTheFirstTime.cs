/*
 * Reports how many tries a level took before the first win, with the level's underscore string in
 * the event name. The try count is not passed in. It is read from SaveManagerAdditions each time
 * NumberOfTries is read, so it reflects the saved data at that moment. Day sends the number given
 * to the constructor.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics
{
    public class NumberOfTriesNeededToBeatLevelForTheFirstTime : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME_FORMAT = "NumberOfTriesNeededToBeatLevel_{0}_ForTheFirstTime";

        #endregion

        #region Fields

        private LevelIdentification mLevelIdentification;
        private int _mDays;

        #endregion

        #region Constructors

        public NumberOfTriesNeededToBeatLevelForTheFirstTime(LevelIdentification levelIdentification, int days)
        {
            mLevelIdentification = levelIdentification;
            _mDays = days;
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            get { return string.Format(EVENT_NAME_FORMAT, mLevelIdentification.ToUnderscoreString()); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The lookup is deferred to read time; an event created before the save data changes
        /// reports the newer value.
        /// </summary>
        [EventParameter]
        public string NumberOfTries { get { return SaveManagerAdditions.GetNumberOfTriesNeededToBeatLevel(mLevelIdentification).ToString(); } }

        [EventParameter]
        public string Day { get { return _mDays.ToString(); } }

        #endregion
    }
}
