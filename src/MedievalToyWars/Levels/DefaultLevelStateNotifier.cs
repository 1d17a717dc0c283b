/*
 * Keeps the saved highest available level in step with level state changes: making a level
 * available can raise the saved value, and accomplishing the saved level clears it.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Levels
{
    public class DefaultLevelStateNotifier : ILevelStateNotifier
    {
        public void OnSetStars(LevelIdentification levelIdentification, NumberOfStars numberOfStars)
        {

        }

        public void OnSetState(LevelIdentification levelIdentification, LevelStates levelState)
        {
            var higherAvailableLevel = SaveManagerAdditions.GetHigherAvailableLevel();
            switch (levelState)
            {
                case LevelStates.Accomplished:
                    // Also clears when nothing is saved. Accomplishing any other level leaves the
                    // saved value alone.
                    if (higherAvailableLevel == null || higherAvailableLevel.Equals(levelIdentification))
                    {
                        SaveManagerAdditions.SetHigherAvailableLevel(null);
                    }
                    break;
                case LevelStates.Available:
                    // The saved level only moves forward, by the < comparison, so making an
                    // earlier level available again keeps the higher one.
                    if (higherAvailableLevel == null || higherAvailableLevel < levelIdentification)
                    {
                        SaveManagerAdditions.SetHigherAvailableLevel(levelIdentification);
                    }
                    break;
            }
        }
    }
}
