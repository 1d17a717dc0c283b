/*
 * Reports a hat or cannon purchase and sends the item name exactly as given. The name goes through
 * no conversion, so a null name is passed through as null.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class PurchasedHatOrCannon : BaseParametrizedEvent
    {
        #region Names

        private const string EVENT_NAME = "PurchasedHatOrCannon";

        #endregion

        #region Fields

        private string _mHatOrCannonName;

        #endregion

        #region Constructors

        public PurchasedHatOrCannon(string hatOrCannonName)
        {
            _mHatOrCannonName = hatOrCannonName;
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
        public string HatOrCannonName { get { return _mHatOrCannonName; } }

        #endregion
    }
}
