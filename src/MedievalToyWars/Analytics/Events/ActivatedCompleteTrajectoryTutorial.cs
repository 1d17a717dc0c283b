/*
 * Event with a fixed name recording that the complete trajectory tutorial was activated, sending
 * the given level in underscore form as its only parameter.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class ActivatedCompleteTrajectoryTutorial : BaseParametrizedEvent
    {
        private LevelIdentification _mLevel;

        public ActivatedCompleteTrajectoryTutorial (LevelIdentification level)
        {
            _mLevel = level;
        }

        public override string EventName
        {
            get
            {
                return "ActivatedCompleteTrajectoryTutorial";
            }
        }

        [EventParameter]
        public string Level
        {
            get
            {
                return _mLevel.ToUnderscoreString();
            }
        }
    }
}
