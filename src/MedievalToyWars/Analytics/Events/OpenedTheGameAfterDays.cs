/*
 * Reports a return to the game after a number of days, with a snapshot of the player's progress
 * and spending. The day count goes into the event name. Diamond holdings and the star and amethyst
 * counts are bucketed through two static LimitGenerator instances that the static constructor
 * configures once. The mine, gnome and video counts and the spending totals are sent as exact
 * numbers. NeedsToReport is the check a caller uses to decide whether a given day count should
 * produce this event at all.
 */
using peldador.Analytics;
using peldador.Utils;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OpenedTheGameAfterDays : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME_FORMAT = "OpenedTheGameAfter_{0}_Days";
        /// <summary>
        /// Upper bound used by NeedsToReport; day counts above it are not reported.
        /// </summary>
        private const int MAXIMUM_DAYS = 10;

        /// <summary>
        /// Shared by all instances and filled only in the static constructor, which runs before any
        /// instance is created or any static member is used.
        /// </summary>
        private static readonly LimitGenerator DIAMONDS_LIMIT_GENERATOR;
        private static readonly LimitGenerator CHAPTER_COINS_LIMIT_GENERATOR;

        #endregion

        #region Fields

        private int mDays;
        private int mTotalDiamondsCurrentlyOwned;
        private int mTotalDiamondsEverCollected;
        private int mCurrentStars;
        private int mCurrentAmethysts;
        private int _mTotalMinesEverTouched;
        private int _mTotalGnomesEverKilled;
        private int _mTotalVideosEverWatched;
        private int _mTotalDiamondsEverSpent;
        private int _mTotalDiamondsEverSpentWithConsumables;
        private int _mTotalDiamondsEverSpentWithHatsAndCannons;

        #endregion

        #region Constructors

        public OpenedTheGameAfterDays(int days, int totalDiamondsCurrentlyOwned, int totalDiamondsEverCollected,
                                      int currentStars, int currentAmethysts, int totalMinesEverTouched, int totalGnomesEverKilled,
                                      int totalVideosEverWatched, int totalDiamondsEverSpent, int totalDiamondsEverSpentWithConsumables,
                                      int totalDiamondsEverSpentWithHatsAndCannons)
        {
            mDays = days;
            mTotalDiamondsCurrentlyOwned = totalDiamondsCurrentlyOwned;
            mTotalDiamondsEverCollected = totalDiamondsEverCollected;
            mCurrentStars = currentStars;
            mCurrentAmethysts = currentAmethysts;
            _mTotalMinesEverTouched = totalMinesEverTouched;
            _mTotalGnomesEverKilled = totalGnomesEverKilled;
            _mTotalVideosEverWatched = totalVideosEverWatched;
            _mTotalDiamondsEverSpent = totalDiamondsEverSpent;
            _mTotalDiamondsEverSpentWithConsumables = totalDiamondsEverSpentWithConsumables;
            _mTotalDiamondsEverSpentWithHatsAndCannons = totalDiamondsEverSpentWithHatsAndCannons;
        }

        #endregion

        #region Static Constructors

        /// <summary>
        /// Registers five consecutive diamond ranges in steps of a hundred, from 0–100 to 401–500,
        /// and five star and amethyst ranges in steps of twenty, from 0–20 to 81–100. Each
        /// generator is closed by a final limit that starts just above its last range, at 501 and
        /// 101.
        /// </summary>
        static OpenedTheGameAfterDays()
        {
            DIAMONDS_LIMIT_GENERATOR = new LimitGenerator();
            DIAMONDS_LIMIT_GENERATOR.AddLimit(0, 100);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(101, 200);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(201, 300);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(301, 400);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(401, 500);
            DIAMONDS_LIMIT_GENERATOR.AddFinalLimit(501);
            CHAPTER_COINS_LIMIT_GENERATOR = new LimitGenerator();
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(0, 20);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(21, 40);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(41, 60);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(61, 80);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(81, 100);
            CHAPTER_COINS_LIMIT_GENERATOR.AddFinalLimit(101);
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                // For example, mDays of 3 gives OpenedTheGameAfter_3_Days.
                string resultName = string.Format(EVENT_NAME_FORMAT, mDays);
                return resultName;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sends what the diamond generator's GetLimit returns for the count, formatted by
        /// ToDefaultString, instead of the raw number.
        /// </summary>
        [EventParameter]
        public string TotalDiamondsCurrentlyOwned { get { return DIAMONDS_LIMIT_GENERATOR.GetLimit(mTotalDiamondsCurrentlyOwned).ToDefaultString(); } }

        [EventParameter]
        public string TotalDiamondsEverCollected { get { return DIAMONDS_LIMIT_GENERATOR.GetLimit(mTotalDiamondsEverCollected).ToDefaultString(); } }

        /// <summary>
        /// Stars and amethysts share the generator with the smaller ranges.
        /// </summary>
        [EventParameter]
        public string CurrentStars { get { return CHAPTER_COINS_LIMIT_GENERATOR.GetLimit(mCurrentStars).ToDefaultString(); } }

        [EventParameter]
        public string CurrentAmethysts { get { return CHAPTER_COINS_LIMIT_GENERATOR.GetLimit(mCurrentAmethysts).ToDefaultString(); } }

        /// <summary>
        /// From here on, the totals are sent unbucketed as decimal strings.
        /// </summary>
        [EventParameter]
        public string TotalMinesEverTouched { get { return _mTotalMinesEverTouched.ToString(); } }

        [EventParameter]
        public string TotalGnomesEverKilled { get { return _mTotalGnomesEverKilled.ToString(); } }

        [EventParameter]
        public string TotalVideosEverWatched { get { return _mTotalVideosEverWatched.ToString(); } }

        [EventParameter]
        public string TotalDiamondsEverSpent { get { return _mTotalDiamondsEverSpent.ToString(); } }

        [EventParameter]
        public string TotalDiamondsEverSpentWithConsumables { get { return _mTotalDiamondsEverSpentWithConsumables.ToString(); } }

        [EventParameter]
        public string TotalDiamondsEverSpentWithHatsAndCannons { get { return _mTotalDiamondsEverSpentWithHatsAndCannons.ToString(); } }

        #endregion

        /// <summary>
        /// True only for 1 through 10 inclusive. Zero and negative values fail the first test and
        /// 11 fails the second, so 10 is reported and 11 is not.
        /// </summary>
        public static bool NeedsToReport(int days)
        {
            return days > 0 && days <= MAXIMUM_DAYS;
        }
    }
}
