/*
 * Runs a wrapped exit-to-map action when a condition holds, and reports that action's exit request
 * as its own.
 */
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    public class ConditionalExitToMapAction : BaseExitToMapAction
    {
        [SerializeField]
        private BaseConditional _conditional;

        [SerializeField]
        private BaseExitToMapAction _exitToMapAction;

        protected override bool TryRun(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {
            if (_conditional.Evaluate(currentLevelIdentification, levelFinishResult))
            {
                _exitToMapAction.Run(currentLevelIdentification, levelFinishResult);

                // Read straight after Run, so it holds the result of this run.
                return _exitToMapAction.NeedsToExit;

            }

            // When the condition fails, the wrapped action does not run and no exit is reported,
            // whatever flag it kept from an earlier run.
            return false;

        }

    }
}
