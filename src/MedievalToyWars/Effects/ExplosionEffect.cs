using UnityEngine;
using peldador;
using peldador.NewToyWars.Effects;

namespace peldador.MedievalToyWars.Effects {
	/// <summary>
	/// Explosion particles, pooled per ExplosionTypes value by ExplosionEffectGenerator; a
	/// OneShotParticleDestroyer on the prefab sends it back to its pool once the particles die.
	/// </summary>
	public class ExplosionEffect : ParticleSystemEffect {

		#region Properties

		/// <summary>
		/// Set by ExplosionEffectGenerator on each pop, before Run.
		/// </summary>
		public ExplosionTypes ExplosionType { get; set; }

		#endregion

	}

}
