/*
 * Explosive ammunition drawn from a pooled prefab. On exploding it spawns only a weak explosion
 * effect under its own parent, at its position one unit lower on z.
 */
using UnityEngine;
using peldador.Utils;
using peldador.MedievalToyWars.Effects;
using peldador.NewToyWars.Levels.Elements;

namespace peldador.MedievalToyWars.Levels.Elements.Ammunitions
{
    [PoolElementDescriptor("Prefabs/Ammunitions/RockAmmunition", 2, null)]
    public class RockAmmunition : ExplosiveAmmunition
    {
        protected override void OnExplode()
        {
            ExplosionEffect explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
            explosion.Run(new Vector3(transform.position.x, transform.position.y, transform.position.z - 1));
        }
    }
}
