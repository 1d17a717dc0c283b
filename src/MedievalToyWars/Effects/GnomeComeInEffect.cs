using UnityEngine;
using peldador;
using peldador.NewToyWars.Effects;

namespace peldador.MedievalToyWars.Effects {
	/// <summary>
	/// The puff the gnome appears in, played over its head before its sprite shows; a
	/// OneShotParticleDestroyer on the prefab sends it back to its pool once the particles die.
	/// </summary>
	public class GnomeComeInEffect : ParticleSystemEffect {
	}

}
