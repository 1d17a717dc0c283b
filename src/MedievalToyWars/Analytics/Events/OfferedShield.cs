/*
 * Reports a shield offer on a level and whether the player accepted it, under a fixed event name.
 * Unlike the per-level events, this one sends the level as a parameter in its underscore form, and
 * sends the acceptance as True or False.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OfferedShield : BaseParametrizedEvent
    {
        #region Fields

        private LevelIdentification _mLevel;
        private bool _mAcceptedOffer;

        #endregion

        #region Constructors

        public OfferedShield(LevelIdentification level, bool acceptedOffer)
        {
            _mLevel = level;
            _mAcceptedOffer = acceptedOffer;
        }

        #endregion

        #region BaseParametrizedEvent overrides

        public override string EventName
        {
            get { return "OfferedShield"; }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string Level { get { return _mLevel.ToUnderscoreString(); } }

        [EventParameter]
        public string AcceptedOffer { get { return _mAcceptedOffer.ToString(); } }

        #endregion
    }
}
