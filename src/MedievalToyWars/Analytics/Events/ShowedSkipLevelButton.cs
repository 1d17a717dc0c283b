/*
 * Reports that the skip-level button was shown, whether the player skipped, on which level, and
 * with which skip mode. The constructor is private, so instances come only from the two factory
 * methods. Those methods set the skip mode when the level was skipped and leave it empty when it
 * was not.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class ShowedSkipLevelButton : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME = "ShowedSkipLevelButton";

        #endregion

        #region Fields

        private bool _mSkippedLevel;
        private LevelIdentification _mLevel;
        /// <summary>
        /// Nullable because it has a value only for skipped levels. CreateFromSkippedLevel fills it
        /// through an object initializer after the private constructor has run.
        /// </summary>
        private SkipButtonMode? _mSkipMethod;

        #endregion

        #region Constructors

        private ShowedSkipLevelButton(bool skippedLevel, LevelIdentification level)
        {
            _mSkippedLevel = skippedLevel;
            _mLevel = level;
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            get { return EVENT_NAME; }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string SkippedLevel { get { return _mSkippedLevel.ToString(); } }

        [EventParameter]
        public string Level { get { return _mLevel.ToUnderscoreString(); } }

        [EventParameter]
        public string CurrencyUsed
        {
            get
            {
                // Without a skip, this parameter is null rather than an empty string.
                if (_mSkippedLevel)
                {
                    return _mSkipMethod.ToString();
                }
                return null;
            }
        }

        #endregion

        #region Instanciating methods

        public static ShowedSkipLevelButton CreateFromSkippedLevel(LevelIdentification level, SkipButtonMode skipMethod)
        {
            return new ShowedSkipLevelButton(true, level)
                       {
                           _mSkipMethod = skipMethod
                       };
        }

        public static ShowedSkipLevelButton CreateWithoutSkip(LevelIdentification level)
        {
            return new ShowedSkipLevelButton(false, level);
        }

        #endregion
    }
}
