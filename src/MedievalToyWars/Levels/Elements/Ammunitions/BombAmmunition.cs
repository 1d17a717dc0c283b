/*
 * Explosive ammunition drawn from a pooled prefab. On exploding it spawns a medium explosion
 * effect under its own parent, at its position moved one unit lower on z.
 */
using UnityEngine;
using peldador.Utils;
using peldador.MedievalToyWars.Effects;
using peldador.NewToyWars.Levels.Elements;

namespace peldador.MedievalToyWars.Levels.Elements.Ammunitions
{
    [PoolElementDescriptor("Prefabs/Ammunitions/BombAmmunition", 2, null)]
    public class BombAmmunition : ExplosiveAmmunition
    {
        protected override void OnExplode()
        {
            ExplosionEffect explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.MediumExplosion, transform.parent);
            explosion.Run(new Vector3(transform.position.x, transform.position.y, transform.position.z - 1));
        }
    }
}
