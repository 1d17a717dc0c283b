/*
 * Combines conditions with logical OR, returning true as soon as any child condition is true.
 */
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    public sealed class OrConditional : BaseConditional
    {
        [SerializeField]
        private BaseConditional[] _conditionals;

        public override bool Evaluate(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {
            // Later children are skipped after the first true one. An empty array yields false.
            foreach (BaseConditional conditional in _conditionals)
            {
                if (conditional.Evaluate(currentLevelIdentification, levelFinishResult))
                {
                    return true;
                }
            }
            return false;

        }

    }
}
