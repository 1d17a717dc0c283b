/*
 * Holds cannon skins keyed by alias, with all lookups inherited from Skins.
 */
using peldador.MedievalToyWars.Skins;

namespace peldador.MedievalToyWars.Serializables
{
    public class Cannons : Skins<CannonSkin>
    {
    }
}
