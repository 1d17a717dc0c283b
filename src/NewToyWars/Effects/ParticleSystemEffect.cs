/*
 * Effect that plays a ParticleSystem when Run is called. The system is fetched once in Awake with
 * GetComponent, so it must sit on the same object, not on a child.
 */
using UnityEngine;
using peldador;
using peldador.NewToyWars.Effects;

namespace peldador.NewToyWars.Effects {
	public class ParticleSystemEffect : BaseEffect {

		private ParticleSystem mParticleSystem;

		#region Methods

		#region Unity Methods

		private void Awake() {
			mParticleSystem = GetComponent<ParticleSystem>();
		}

		#endregion

		#region Protected Methods

		protected override void CustomizedRun() {
			mParticleSystem.Play();
		}

		#endregion

		#endregion

	}

}
