/*
 * Reports that a level was finished, along with the player's diamond economy at that moment: five
 * totals of diamonds earned, split by source, and four totals of diamonds spent, split by purpose.
 * The event name embeds the level's underscore form, so each level produces its own event name.
 * Every count is sent as its decimal string. NeedsToBroadcast lets a caller check a level against
 * a fixed list of six level identifications before creating the event; the class itself never
 * calls it.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class FinishedLevel : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME_FORMAT = "FinishedLevel_{0}";

        #endregion

        #region Fields

        /// <summary>
        /// Used only to build the event name; it is not sent as a parameter.
        /// </summary>
        private LevelIdentification mLevelIdentification;
        private int _mTotalDiamondsEarnedFromEnemies;
        private int _mTotalDiamondsEarnedFromMines;
        private int _mTotalDiamondsEarnedFromGnomes;
        private int _mTotalDiamondsEarnedFromVideos;
        private int _mTotalDiamondsEarnedFromInApp;
        private int _mTotalDiamondsEverSpentWithSkip;
        private int _mTotalDiamondsEverSpentWithLevelUnlock;
        private int _mTotalDiamondsEverSpentWithConsumables;
        private int _mTotalDiamondsEverSpentWithHatsAndCannons;

        #endregion

        #region Constructors

        public FinishedLevel(LevelIdentification levelIdentification, int totalDiamondsEarnedFromEnemies,
            int totalDiamondsEarnedFromMines, int totalDiamondsEarnedFromGnomes,
            int totalDiamondsEarnedFromVideos, int totalDiamondsEarnedFromInApp,
            int totalDiamondsEverSpentWithSkip, int totalDiamondsEverSpentWithLevelUnlock,
            int totalDiamondsEverSpentWithConsumables, int totalDiamondsEverSpentWithHatsAndCannons)

        {
            mLevelIdentification = levelIdentification;
            _mTotalDiamondsEarnedFromEnemies = totalDiamondsEarnedFromEnemies;
            _mTotalDiamondsEarnedFromMines = totalDiamondsEarnedFromMines;
            _mTotalDiamondsEarnedFromGnomes = totalDiamondsEarnedFromGnomes;
            _mTotalDiamondsEarnedFromVideos = totalDiamondsEarnedFromVideos;
            _mTotalDiamondsEarnedFromInApp = totalDiamondsEarnedFromInApp;
            _mTotalDiamondsEverSpentWithSkip = totalDiamondsEverSpentWithSkip;
            _mTotalDiamondsEverSpentWithLevelUnlock = totalDiamondsEverSpentWithLevelUnlock;
            _mTotalDiamondsEverSpentWithConsumables = totalDiamondsEverSpentWithConsumables;
            _mTotalDiamondsEverSpentWithHatsAndCannons = totalDiamondsEverSpentWithHatsAndCannons;
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            // Built on every read, giving FinishedLevel_ followed by the level's underscore
            // string.
            get { return string.Format(EVENT_NAME_FORMAT, mLevelIdentification.ToUnderscoreString()); }
        }

        #endregion

        #region Event Parameters

        /// <summary>
        /// Each parameter converts its stored int with ToString when read. The values arrive
        /// already totalled, and the class does no arithmetic on them.
        /// </summary>
        [EventParameter]
        public string TotalDiamondsEarnedFromEnemies { get { return _mTotalDiamondsEarnedFromEnemies.ToString(); } }

        [EventParameter]
        public string TotalDiamondsEarnedFromMines { get { return _mTotalDiamondsEarnedFromMines.ToString(); } }

        [EventParameter]
        public string TotalDiamondsEarnedFromGnomes { get { return _mTotalDiamondsEarnedFromGnomes.ToString(); } }

        [EventParameter]
        public string TotalDiamondsEarnedFromVideos { get { return _mTotalDiamondsEarnedFromVideos.ToString(); } }

        [EventParameter]
        public string TotalDiamondsEarnedFromInApp { get { return _mTotalDiamondsEarnedFromInApp.ToString(); } }

        [EventParameter]
        public string TotalDiamondsEverSpentWithSkip { get { return _mTotalDiamondsEverSpentWithSkip.ToString(); } }

        [EventParameter]
        public string TotalDiamondsEverSpentWithLevelUnlock
        {
            get { return _mTotalDiamondsEverSpentWithLevelUnlock.ToString(); }
        }

        [EventParameter]
        public string TotalDiamondsEverSpentWithConsumables
        {
            get { return _mTotalDiamondsEverSpentWithConsumables.ToString(); }
        }

        [EventParameter]
        public string TotalDiamondsEverSpentWithHatsAndCannons
        {
            get { return _mTotalDiamondsEverSpentWithHatsAndCannons.ToString(); }
        }

        #endregion

        /// <summary>
        /// The six levels whose completion a caller should broadcast. Membership is decided by
        /// LevelIdentification.Equals, not by reference identity, so a newly built identification
        /// with the same values can match.
        /// </summary>
        private static readonly LevelIdentification[] LEVELS_TO_BROADCAST = new[]
            {
                new LevelIdentification(0, 1, 4),
                new LevelIdentification(0, 3, 4),
                new LevelIdentification(0, 5, 4),
                new LevelIdentification(1, 1, 4),
                new LevelIdentification(1, 3, 4),
                new LevelIdentification(1, 4, 4),
            };

        /// <summary>
        /// Linear scan over the six entries that returns true at the first match. It returns false
        /// only after all six have been compared without a match.
        /// </summary>
        public static bool NeedsToBroadcast(LevelIdentification levelIdentification)
        {
            foreach (LevelIdentification level in LEVELS_TO_BROADCAST)
            {
                if (level.Equals(levelIdentification))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
