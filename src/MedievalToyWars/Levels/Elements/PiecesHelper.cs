using peldador.NewToyWars.Levels;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    /// <summary>
    /// Builds the payload that scatters a character's pieces from an explosion.
    /// </summary>
    public static class PiecesHelper
    {
        /// <summary>
        /// A bigger explosion pushes harder and further; each piece also gets a random spin about
        /// z.
        /// </summary>
        public static PieceActionPayload CreateDefaultActionPayload(Vector3 explosionPoint, float explosionRadius)
        {
            var explosionData = new ExplosionData(GameConstants.DEFAULT_EXPLOSION_FORCE * explosionRadius * GameConstants.EXPLOSION_RADIUS_MODIFIER,
                                                  explosionPoint,
                                                  explosionRadius * GameConstants.FORCE_RADIUS_MULTIPLIER,
                                                  GameConstants.UPWARDS_MODIFIER,
                                                  ForceMode.Impulse);
            var torqueData = new Vector3(0f, 0f, Random.Range(GameConstants.MINIMUM_TORQUE_ROTATION, GameConstants.MAXIMUM_TORQUE_ROTATION));

            return new PieceActionPayload(GameConstants.DEFAULT_MASS, torqueData, explosionData);
        }
    }
}
