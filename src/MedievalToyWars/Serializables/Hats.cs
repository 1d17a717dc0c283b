/*
 * Holds hat skins keyed by alias, with all lookups inherited from Skins.
 */
using peldador.MedievalToyWars.Skins;

namespace peldador.MedievalToyWars.Serializables
{
    public class Hats : Skins<HatSkin>
    {
    }
}
