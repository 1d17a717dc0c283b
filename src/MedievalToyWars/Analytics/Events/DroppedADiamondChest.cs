/*
 * Event with a fixed name recording that a diamond chest was dropped, with one parameter, in the
 * bool's string form, telling whether its diamonds were collected.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class DroppedADiamondChest : BaseParametrizedEvent
    {
        private const string EVENT_NAME = "DroppedADiamondChest";

        private bool _mCollectedDiamonds;

        public DroppedADiamondChest(bool collectedDiamonds)
        {
            _mCollectedDiamonds = collectedDiamonds;
        }

        public override string EventName
        {
            get
            {
                return EVENT_NAME;
            }
        }

        [EventParameter]
        public string CollectedDiamonds
        {
            get
            {
                return _mCollectedDiamonds.ToString();
            }
        }
    }
}
