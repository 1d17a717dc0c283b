/*
 * Analytics event for collecting diamonds from a mine: the mine's identification becomes part of
 * the event name, and the number of hours the mine waited while ready is sent as a parameter.
 */
using peldador.Analytics;
using peldador.NewToyWars.Map;

namespace peldador.MedievalToyWars.Analytics
{
    public class CollectedDiamondsOnMine : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "CollectedDiamonds_Mine{0}";

        private MapElementIdentification mMapElementIdentification;
        private int _mHoursSinceItHasBeenReady;

        public CollectedDiamondsOnMine (MapElementIdentification mapElementIdentification, int hoursSinceItHasBeenReady)
        {
            mMapElementIdentification = mapElementIdentification;
            _mHoursSinceItHasBeenReady = hoursSinceItHasBeenReady;
        }

        /// <summary>
        /// The name varies per mine, built from the identification's ToString placed after the Mine
        /// prefix, so each mine is counted as a separate event.
        /// </summary>
        public override string EventName
        {
            get
            {
                return string.Format(EVENT_NAME_FORMAT, mMapElementIdentification.ToString());
            }
        }

        [EventParameter]
        public string HoursSinceItHasBeenReady
        {
            get
            {
                return _mHoursSinceItHasBeenReady.ToString();
            }
        }
    }
}
