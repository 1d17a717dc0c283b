/*
 * A conditional that ignores both the level and the finish result and always evaluates to true, so
 * it passes every time.
 */
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class IsWebGameConditional :
        peldador.NewToyWars.Serializables.Actions.BaseConditional
    {
        public override bool Evaluate(
            LevelIdentification currentLevelIdentification,
            peldador.NewToyWars.LevelFinishResult levelFinishResult)
        {
            return true;
        }
    }
}
