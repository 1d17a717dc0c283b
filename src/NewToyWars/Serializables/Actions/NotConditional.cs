/*
 * Inverts one wrapped condition, returning true exactly when that condition is false for the same
 * level and finish result.
 */
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    public sealed class NotConditional : BaseConditional
    {
        [SerializeField]
        private BaseConditional _conditional;

        public override bool Evaluate(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {
            return !_conditional.Evaluate(currentLevelIdentification, levelFinishResult);


        }

    }
}
