/*
 * Explosive ammunition drawn from a pooled prefab. On exploding it spawns the heavy explosion
 * effect under its own parent, at its position moved one unit lower on z.
 */
using peldador.Utils;
using peldador.MedievalToyWars.Effects;
using UnityEngine;
using peldador.NewToyWars.Levels.Elements;

namespace peldador.MedievalToyWars.Levels.Elements.Ammunitions
{
    [PoolElementDescriptor("Prefabs/Ammunitions/FireBombAmmunition", 2, null)]
    public class FireBombAmmunition : ExplosiveAmmunition
    {
        protected override void OnExplode()
        {
            ExplosionEffect explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.HeavyExplosion, transform.parent);
            explosion.Run(new Vector3(transform.position.x, transform.position.y, transform.position.z - 1));
        }
    }
}
