/*
 * A conditional that ignores both the level and the finish result and always evaluates to false,
 * so it never passes.
 */
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class IsFreeGameConditional :
        peldador.NewToyWars.Serializables.Actions.BaseConditional
    {
        public override bool Evaluate(
            LevelIdentification currentLevelIdentification,
            peldador.NewToyWars.LevelFinishResult levelFinishResult)
        {
            return false;
        }
    }
}
