/*
 * Watches the sprite animators and particle systems on this object and its children, and calls the
 * destroy method on the same object once none of them is still playing. Both lists are gathered
 * once in Awake, so children added later are not watched.
 */
using System.Linq;
using UnityEngine;
using peldador;
using peldador.NewToyWars.Effects;
using peldador.NewToyWars.Destroyer;
using peldador.Utils;

namespace peldador.NewToyWars.Effects {
	public class OneShotParticleDestroyer : MonoBehaviour {

		#region Fields

		private BaseObjectDestroyMethod mDestroyMethod;

		private tk2dSpriteAnimator[] mSpriteAnimators;

		private ParticleSystem[] mParticleSystems;
		
		#endregion

		#region Methods

		#region Unity Methods

		private void Awake() {
			mDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
			mSpriteAnimators = GetComponentsInChildren<tk2dSpriteAnimator>();
			mParticleSystems = GetComponentsInChildren<ParticleSystem>();
		}

		/// <summary>
		/// Checked every frame after Update. With no animators and no particle systems, both flags
		/// stay false and the object is removed on its first frame.
		/// </summary>
		private void LateUpdate() {
			bool spriteAnimatorIsAlive = false;
			if (mSpriteAnimators != null) {
				// A non-null match means at least one animator is still playing.
				spriteAnimatorIsAlive = mSpriteAnimators.FirstOrDefault(spriteAnimator => spriteAnimator.Playing) != null;
			}

			bool particleSystemIsAlive = false;
			if (mParticleSystems != null) {
				particleSystemIsAlive = mParticleSystems.FirstOrDefault(particleSystem => particleSystem.IsAlive()) != null;
			}
			
			if (!spriteAnimatorIsAlive && !particleSystemIsAlive) {
				// mDestroyMethod comes from GetComponent in Awake, so the object must carry a
				// BaseObjectDestroyMethod component.
				mDestroyMethod.Destroy();
			}
		}

		#endregion

		#endregion

	}

}
