/*
 * Pools and hands out explosion effects by type. Initialize creates a pool of five for each
 * ExplosionTypes value, keyed by a prefab path built from the type name. GetExplosion uses the
 * same path to pop from that pool, tags the effect with its type and parents it to the given
 * transform.
 */
using peldador.NewToyWars;
using peldador.MedievalToyWars.Effects;
using peldador.Utils;
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels
{
    public static class ExplosionEffectGenerator 
    {
        public static void Initialize()
        {
            var explosions = Enum.GetValues(typeof(ExplosionTypes));
            foreach(ExplosionTypes explosion in explosions)
            {
                PoolManager.Instance.CreatePool(GetPath(explosion), 5);
            }
        }

        private static string GetPath(ExplosionTypes explosionType)
        {
            // Joins the two folder names and the type name, e.g. WeakExplosion gives
            // "Prefabs/Explosions/WeakExplosion".
            return Folders.Prefabs.ToString()  + "/" + SpecialFolders.Explosions.ToString() + "/" + explosionType.ToString();
        }

        public static ExplosionEffect GetExplosion(ExplosionTypes explosionType, Transform parentToAttach)
        {
            var explosion = PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<ExplosionEffect>(GetPath(explosionType));
            explosion.ExplosionType = explosionType;
            // The caller chooses the parent, and the effect is attached under that transform.
            explosion.transform.parent = parentToAttach;
            return explosion;
        }
    }
}
