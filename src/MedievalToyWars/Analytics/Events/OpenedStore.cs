/*
 * Reports that the store was opened. Its single parameter, Origin, holds the string form of the
 * OpenStoreIntent the caller passed in.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OpenedStore : BaseParametrizedEvent
    {
        #region Fields

        private OpenStoreIntent _mOpenStoreIntent;

        #endregion

        #region Constructors

        public OpenedStore(OpenStoreIntent openStoreIntent)
        {
            _mOpenStoreIntent = openStoreIntent;
        }

        #endregion

        #region BaseParametrizedEvent overrides

        public override string EventName
        {
            get { return "OpenedStore"; }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string Origin { get { return _mOpenStoreIntent.ToString(); } }

        #endregion
    }
}
