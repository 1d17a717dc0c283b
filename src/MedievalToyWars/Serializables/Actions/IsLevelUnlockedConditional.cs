using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    /// <summary>
    /// True once the configured level has reached at least the Available state.
    /// </summary>
    public class IsLevelUnlockedConditional :
        peldador.NewToyWars.Serializables.Actions.BaseConditional
    {
        #region Inspector

        [SerializeField]
        private LevelIdentification _level;

        #endregion

        public override bool Evaluate(
            LevelIdentification currentLevelIdentification,
            peldador.NewToyWars.LevelFinishResult levelFinishResult)
        {
            var levelState = LevelStateManager.GetLevelState(_level).LevelState;
            // Relies on the order of LevelStates: any state declared after Available also counts as
            // unlocked.
            return levelState >= LevelStates.Available;
        }
    }
}
