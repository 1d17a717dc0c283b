/*
 * Combines several conditions with logical AND. Evaluate returns true only when every child
 * condition is true for the same level and finish result.
 */
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    public sealed class AndConditional : BaseConditional
    {
        [SerializeField]
        private BaseConditional[] _conditionals;

        public override bool Evaluate(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {
            // Stops at the first false child, so later children are not evaluated. An empty array
            // yields true.
            foreach (BaseConditional conditional in _conditionals)
            {
                if (!conditional.Evaluate(currentLevelIdentification, levelFinishResult))
                {
                    return false;
                }
            }


            return true;

        }

    }
}
