using UnityEngine;
using peldador;
using peldador.NewToyWars.Effects;

namespace peldador.MedievalToyWars.Effects {
	/// <summary>
	/// Feathers of the mage's eagle hit in flight, pooled; a OneShotParticleDestroyer on the prefab
	/// sends it back to its pool once the particles die.
	/// </summary>
	public class FeatherEffect : ParticleSystemEffect {
	}

}
