/*
 * Watches the attached particle system once per frame and raises an event whenever it switches
 * between alive and not alive, so listeners learn when it starts or finishes playing.
 */
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Events for particle system.
	/// </summary>
	[RequireComponent(typeof (ParticleSystem))]
	public class ParticleSystemEvents : MonoBehaviour
	{
		public delegate void ParticleSystemHandler(ParticleSystem particleSystem);

		public event ParticleSystemHandler OnStartPlaying;
		public event ParticleSystemHandler OnFinishedPlaying;

		private ParticleSystem mParticleSystem;
		/// <summary>
		/// Null until the first LateUpdate has sampled the system.
		/// </summary>
		private bool? mIsAlive;

		/// <summary>
		/// Awake instance.
		/// </summary>
		private void Awake()
		{
			mParticleSystem = GetComponent<ParticleSystem>();
		}

		/// <summary>
		/// Updates the instance.
		/// </summary>
		private void LateUpdate()
		{
			bool isAlive = mParticleSystem.IsAlive();

			// The first sample only records the state, so no event fires for the state the system
			// already had when watching began.
			if (!mIsAlive.HasValue) {
				mIsAlive = isAlive;
			} else if (mIsAlive.Value != isAlive) {
				if (isAlive) {
					if (OnStartPlaying != null) {
						OnStartPlaying(mParticleSystem);
					}
				} else {
					if (OnFinishedPlaying != null) {
						OnFinishedPlaying(mParticleSystem);
					}
				}
				mIsAlive = isAlive;
			}
		}
	}
}
