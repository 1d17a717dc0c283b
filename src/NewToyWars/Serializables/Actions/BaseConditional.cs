/*
 * Base for condition objects that decide, from the current level and its finish result, whether
 * something applies.
 */
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Serializables.Actions
{
    public abstract class BaseConditional
    {
        public abstract bool Evaluate(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult);
    }
}
