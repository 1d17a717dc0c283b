/*
 * Reports a moment when an interstitial was due and whether any was available. The two public
 * constructors pick the case: the parameterless one records that none was available, and the one
 * taking a provider records that one was available from that provider. Both delegate to the
 * private constructor.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class TimeToShowInterstitial : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME = "TimeToShowInterstitial";

        #endregion

        #region Fields

        private bool _mWasAnyInterstitialAvailable;
        private string _mProviderName;

        #endregion

        #region Constructors

        public TimeToShowInterstitial() : this(false, null) { }

        public TimeToShowInterstitial(string provider) : this(true, provider) { }

        private TimeToShowInterstitial(bool wasAnyInterstitialAvailable, string provider)
        {
            _mWasAnyInterstitialAvailable = wasAnyInterstitialAvailable;
            // The provider is stored only in the available case, so Provider stays null when
            // nothing was available.
            if (wasAnyInterstitialAvailable)
            {
                _mProviderName = provider;
            }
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
        public string WasAnyInterstitialAvailable { get { return _mWasAnyInterstitialAvailable.ToString(); } }

        [EventParameter]
        public string Provider
        {
            get { return _mProviderName; }
        }

        #endregion
    }
}
