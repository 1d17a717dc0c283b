using UnityEngine;
using peldador;
using peldador.NewToyWars.Effects;

namespace peldador.MedievalToyWars.Effects {
	/// <summary>
	/// The arcane burst of a magic enemy's death, a sprite clip popped from its pool; a
	/// OneShotParticleDestroyer on the prefab sends it back once the clip ends.
	/// </summary>
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	public class ArcaneEffect : BaseEffect {

		#region Methods

		#region Protected Methods

		protected override void CustomizedRun() {
			GetComponent<tk2dSpriteAnimator>().Play(ArcaneEffects.ArcaneNormal.ToString());
		}

		#endregion

		#endregion

	}

}
