using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables.Actions;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class UnlockVideoRewardAction : ILevelCompletedAction
    {
        public void Run(LevelIdentification currentLevelIdentification,
            LevelFinishResult levelFinishResult)
        {
            // Only victories unlock the video reward; the flag is set, never cleared here.
            if (levelFinishResult == LevelFinishResult.Accomplish)
            {
                SaveManagerAdditions.SetCanShowVideoReward(true);
            }
        }
    }
}
