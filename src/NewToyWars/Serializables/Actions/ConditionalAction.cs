/*
 * Runs a wrapped level-completed action only when its condition is true for the current level and
 * finish result.
 */
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    public class ConditionalAction : ILevelCompletedAction
    {
        [SerializeField]
        private BaseConditional _conditional;

        [SerializeField]
        private ILevelCompletedAction _action;

        public void Run(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {
            // This wrapper has no NeedsToExit of its own, so any exit flag on the wrapped action
            // is not reported through it.
            if (_conditional.Evaluate(currentLevelIdentification, levelFinishResult))
            {
                _action.Run(currentLevelIdentification, levelFinishResult);
            }
        }
    }
}
