/*
 * Reports which of two outcomes ended a first-session wait, closing the game or opening the first
 * level, together with how many seconds had passed. It uses a fixed event name. The action is sent
 * as its enum member name and the seconds as a decimal string.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class FirstSessionClosedTheGameOrOpenedFirstLevel : BaseParametrizedEvent
    {
        #region Names

        private const string EVENT_NAME = "FirstSession_ClosedTheGameOrOpenedFirstLevel";

        #endregion

        #region Inner types

        public enum Actions
        {
            ClosedTheGame,
            OpenedFirstLevel
        }

        #endregion

        #region Fields

        private Actions _mAction;
        private int _mSecondsWaited;

        #endregion

        #region Constructors

        public FirstSessionClosedTheGameOrOpenedFirstLevel(Actions action, int secondsWaited)
        {
            _mAction = action;
            _mSecondsWaited = secondsWaited;
        }

        #endregion

        #region BaseParametrizedEvent overrides

        public override string EventName
        {
            get { return EVENT_NAME; }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string Action { get { return _mAction.ToString(); } }

        /// <summary>
        /// The parameter key says the seconds are counted after the flag animations; the class only
        /// stores whatever number it is given.
        /// </summary>
        [EventParameter]
        public string SecondsWaitedAfterFlagAnimations { get { return _mSecondsWaited.ToString(); } }

        #endregion
    }
}
