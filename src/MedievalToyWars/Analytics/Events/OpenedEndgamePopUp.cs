/*
 * Reports which option closed the endgame pop-up, rate or closed, under a fixed event name.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OpenedEndgamePopUp : BaseParametrizedEvent
    {
        #region Names

        private const string EVENT_NAME = "OpenedEndgamePopUp";

        #endregion

        #region Inner types

        public enum Options
        {
            Rate,
            Closed
        }

        #endregion

        #region Fields

        private Options _mOption;

        #endregion

        #region Constructors

        public OpenedEndgamePopUp(Options option)
        {
            _mOption = option;
        }

        #endregion

        #region BaseParametrizedEvent overrides

        public override string EventName
        {
            get { return EVENT_NAME; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The parameter key is ButtonClicked, while the value is the Options member name, for
        /// example Rate.
        /// </summary>
        [EventParameter]
        public string ButtonClicked { get { return _mOption.ToString(); } }

        #endregion
    }
}
