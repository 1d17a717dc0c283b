/*
 * Reports how many tries a level took before it was beaten with three stars, and names the event
 * after the level's underscore string. The level is the only state the event holds. The count is
 * fetched from SaveManagerAdditions whenever the NumberOfTries parameter is read, not stored at
 * construction.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics
{
    public class NumberOfTriesNeededToBeatLevelWith3StarsForTheFirstTime : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME_FORMAT = "NumberOfTriesNeededToBeatLevel_{0}_With3Stars";

        #endregion

        #region Fields

        private LevelIdentification mLevelIdentification;

        #endregion

        #region Constructors

        public NumberOfTriesNeededToBeatLevelWith3StarsForTheFirstTime(LevelIdentification levelIdentification)
        {
            mLevelIdentification = levelIdentification;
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
        /// Read from saved data on each access rather than captured when the event is built.
        /// </summary>
        [EventParameter]
        public string NumberOfTries { get { return SaveManagerAdditions.GetNumberOfTriesNeededToBeatLevelWith3Stars(mLevelIdentification).ToString(); } }

        #endregion
    }
}
