/*
 * Reports that the player reached a level locked behind a video, under a fixed event name. Its
 * single parameter, True or False, tells whether a video was available at that moment.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class ReachedVideoLockedLevel : BaseParametrizedEvent
    {
        #region Names

        private const string EVENT_NAME = "ReachedVideoLockedLevel";

        #endregion

        #region Fields

        private bool _mIsThereVideoAvailable;

        #endregion

        #region Constructors

        public ReachedVideoLockedLevel(bool isThereVideoAvailable)
        {
            _mIsThereVideoAvailable = isThereVideoAvailable;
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
        public string IsThereVideoAvailable { get { return _mIsThereVideoAvailable.ToString(); } }

        #endregion
    }
}
