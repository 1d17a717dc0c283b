using System;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Effects;
using peldador.NewToyWars;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Effects;
using peldador.Utils;
using UnityEngine;

namespace peldador.Player
{
	/// <summary>
	/// The editor's prefabs that the start loads, registered under their Resources paths as the
	/// editor would ship them. They are blank placeholders: the art is not here.
	/// </summary>
	public static class Prefabs
	{
		public static void Register() {
			foreach (ExplosionTypes explosionType in Enum.GetValues(typeof(ExplosionTypes))) {
				var explosion = new GameObject(explosionType.ToString());
				explosion.SetActive(false);
				explosion.AddComponent<PoolElement>();
				explosion.AddComponent<ParticleSystem>();
				explosion.AddComponent<ExplosionEffect>();
				explosion.AddComponent<PoolElementDestroyMethod>();
				explosion.AddComponent<OneShotParticleDestroyer>();
				Resources.Register(Folders.Prefabs + "/" + SpecialFolders.Explosions + "/" + explosionType, explosion);
				explosion.SetActive(true);
			}
		}
	}
}
