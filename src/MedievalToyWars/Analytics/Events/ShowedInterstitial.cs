/*
 * Reports that an interstitial was shown and whether it was clicked. The scenario is formatted
 * straight into the event name, so each InterstitialScenario value produces its own name:
 * ShowedInterstitialOn_ followed by that value's string form.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class ShowedInterstitial : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME_FORMAT = "ShowedInterstitialOn_{0}";

        #endregion

        #region Fields

        private InterstitialScenario mScenario;
        private bool _mClicked;

        #endregion

        #region Constructors

        public ShowedInterstitial(InterstitialScenario scenario, bool clicked)
        {
            mScenario = scenario;
                        _mClicked = clicked;
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            get { return string.Format(EVENT_NAME_FORMAT, mScenario); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Clicking is the only parameter; the scenario travels solely in the name.
        /// </summary>
        [EventParameter]
        public string Clicked { get { return _mClicked.ToString(); } }

        #endregion
    }
}
