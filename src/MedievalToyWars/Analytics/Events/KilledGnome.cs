/*
 * Reports a gnome kill under a fixed event name. Its one parameter says whether the gnome's
 * diamonds were collected, sent as the bool's string form, True or False.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class KilledGnome : BaseParametrizedEvent
    {
        #region Fields

        private bool _mCollectedDiamonds;

        #endregion

        #region Constructors

        public KilledGnome(bool collectedDiamonds)
        {
            _mCollectedDiamonds = collectedDiamonds;
        }

        #endregion

        #region BaseParametrizedEvent overrides

        public override string EventName
        {
            get { return "KilledGnome"; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// bool.ToString gives True or False, capitalised.
        /// </summary>
        [EventParameter]
        public string CollectedDiamonds { get { return _mCollectedDiamonds.ToString(); } }

        #endregion
    }
}
