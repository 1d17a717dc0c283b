/*
 * Reports that a mine was unlocked, under a fixed event name. Its one parameter, True or False,
 * says whether the mine's diamonds were collected.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class UnlockedAMine : BaseParametrizedEvent
    {
        #region Fields

        private bool _mCollectedItsDiamonds;

        #endregion

        #region Constructors

        public UnlockedAMine(bool collectedItsDiamonds)
        {
            _mCollectedItsDiamonds = collectedItsDiamonds;
        }

        #endregion

        #region BaseParametrizedEvent overrides

        public override string EventName
        {
            get { return "UnlockedAMine"; }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string CollectedItsDiamonds { get { return _mCollectedItsDiamonds.ToString(); } }

        #endregion
    }
}
