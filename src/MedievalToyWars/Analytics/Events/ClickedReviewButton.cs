/*
 * Event logged when the player answers the review prompt, sending the chosen option's enum name
 * and the highest level played so far.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class ClickedReviewButton : BaseParametrizedEvent
    {
        private const string EVENT_NAME = "ClickedReviewButton";
        private const string NO_LEVEL_PLAYED = "NoLevelPlayed";

        /// <summary>
        /// May be null when the player has not played any level.
        /// </summary>
        private LevelIdentification _mHigherLevelPlayed;
        private ReviewChoice _mChoice;

        public ClickedReviewButton (LevelIdentification higherLevelPlayed, ReviewChoice choice)
        {
            _mHigherLevelPlayed = higherLevelPlayed;
            _mChoice = choice;
        }

        public override string EventName
        {
            get
            {
                return EVENT_NAME;
            }
        }

        [EventParameter]
        public string HigherLevelPlayed
        {
            get
            {
                // A null level is reported as NoLevelPlayed instead of throwing.
                if (_mHigherLevelPlayed != null)
                {
                    return _mHigherLevelPlayed.ToUnderscoreString();
                }

                return NO_LEVEL_PLAYED;
            }
        }

        [EventParameter]
        public string Choice
        {
            get
            {
                // Enum ToString gives the member name, so each choice is reported by name.
                return _mChoice.ToString();
            }
        }
    }
}
