/*
 * Freezes and restores everything under this GameObject. On pause it collects rigidbodies, trail
 * renderers, animators, pausable behaviours, particle systems and components of each
 * plugin-registered type from itself and its active children. It caches the state needed to undo
 * the pause, then applies it. On resume it restores from those caches and empties them. Only
 * objects collected at pause time are resumed, so children added while paused are left alone.
 * Plugins are shared by every group through a static map keyed by component type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils.Pause
{
	public class PausableBehaviourGroup : MonoBehaviour
	{
		//
		// PLUGINS
		//

		static Dictionary<Type, BasePausableBehaviourGroupPlugin> sPlugins = new Dictionary<Type, BasePausableBehaviourGroupPlugin>();

		/// <summary>
		/// Registers the handler for components of type T in every group. Registering the same T
		/// twice throws, because Dictionary.Add rejects duplicate keys. A plugin added while a
		/// group is paused is not used by that group until its next pause.
		/// </summary>
		public static void AddPlugin<T>(BasePausableBehaviourGroupPlugin plugin) {
			Type type = typeof(T);
			sPlugins.Add(type, plugin);
		}

		//
		// PROPERTIES
		//
		
		bool _mIsPaused;

		public bool IsPaused { get { return _mIsPaused; } }

		//
		// UPDATE
		//

		private Dictionary<Rigidbody, Vector3> mRigidBodyVelocityCache = new Dictionary<Rigidbody, Vector3>();
		private Dictionary<Rigidbody, bool> mRigidBodyKinematicCache = new Dictionary<Rigidbody, bool>();
		private Dictionary<TrailRenderer, float> mTrailRendererTimeCache = new Dictionary<TrailRenderer, float>();
		private List<Rigidbody> mPausedRigidBodies = new List<Rigidbody>();
		private List<TrailRenderer> mTrailRenderers = new List<TrailRenderer>();
		private List<Animator> mPausedAnimators = new List<Animator>();
		private List<PausableBehaviour> mPausableBehaviours = new List<PausableBehaviour>();
		private List<ParticleSystem> mPausedParticleSystems = new List<ParticleSystem>();
		private Dictionary<Type, Component[]> mPausedGenericComponents = new Dictionary<Type, Component[]>();

		/// <summary>
		/// Sets the state of the pause.
		/// </summary>
		/// <param name="isPaused">If set to <c>true</c> is paused.</param>
		public void SetPauseState(bool isPaused) {
			// Pause and resume calls must alternate. A second pause before a resume collects the
			// same components again and adds rigidbodies and plugin types to dictionaries that
			// already hold them, which Dictionary.Add rejects. A resume without a prior pause
			// finds empty lists and only clears them.
			_mIsPaused = isPaused;
			
			if (isPaused) {
				//
				// look for components that need pausing
				//
				mPausedRigidBodies.AddRange(GetComponentsInChildren<Rigidbody>());
				mTrailRenderers.AddRange(GetComponentsInChildren<TrailRenderer>());
				mPausedAnimators.AddRange(GetComponentsInChildren<Animator>());
				mPausableBehaviours.AddRange(GetComponentsInChildren<PausableBehaviour>());
				mPausedParticleSystems.AddRange(GetComponentsInChildren<ParticleSystem>());
				// Components handled by plugins are looked up per registered type through the
				// non-generic GetComponentsInChildren.
				foreach(Type type in sPlugins.Keys) {
					mPausedGenericComponents.Add(type, GetComponentsInChildren(type));
				}
			}

			//
			// STORE OR RESTORE...
			//
			
			SetPauseStateOnRigidbodies(isPaused);
			SetPauseStateOnTrailRenderers(isPaused);
			SetPauseStateOnAnimators(isPaused);
			SetPauseStateOnPausableBehaviours(isPaused);
			SetPauseStateOnParticleSystems(isPaused);
			SetPauseStateOnGenericComponents(isPaused);

			// Clearing comes only after every restore step has read the caches, so the next pause
			// starts from empty collections.
			if (!isPaused) {
				//
				// clear all datas once paused state has been restored
				//
				mPausedRigidBodies.Clear();
				mRigidBodyVelocityCache.Clear();
				mRigidBodyKinematicCache.Clear();
				mTrailRenderers.Clear();
				mTrailRendererTimeCache.Clear();
				mPausedAnimators.Clear();
				mPausableBehaviours.Clear();
				mPausedParticleSystems.Clear();
				mPausedGenericComponents.Clear();
			}
		}

		/// <summary>
		/// Bodies become kinematic while paused, so physics stops moving them. Their velocity and
		/// kinematic flag are cached first so that resume can bring both back.
		/// </summary>
		private void SetPauseStateOnRigidbodies(bool isPaused) {
			foreach(Rigidbody rigidBody in mPausedRigidBodies) {
				if (isPaused) {
					//
					// in pause mode, store velocity & kinematic state
					//
					mRigidBodyVelocityCache.Add(rigidBody, rigidBody.velocity);
					mRigidBodyKinematicCache.Add(rigidBody, rigidBody.isKinematic);
				}
				
				//
				// on pause, isKinematic = true <=> on resume, isKinematic = false
				//
				if (isPaused) {
					rigidBody.isKinematic = isPaused;
				} else {
					// Example: a body that was kinematic before the pause stays kinematic and gets
					// no velocity. A dynamic body becomes dynamic again and continues with the
					// velocity it had when paused.
					rigidBody.isKinematic = mRigidBodyKinematicCache[rigidBody];
					if (!rigidBody.isKinematic) {
						rigidBody.velocity = mRigidBodyVelocityCache[rigidBody];
					}
				}
			}
		}

		/// <summary>
		/// Trail lifetime is made infinite while paused so existing trail points do not fade out.
		/// On resume it is also set to infinity first, then overwritten with the cached time.
		/// </summary>
		private void SetPauseStateOnTrailRenderers(bool isPaused) {
			foreach(TrailRenderer trailRenderer in mTrailRenderers) {
				if (isPaused) {
					//
					// in pause mode, store trail renderer time
					//
					mTrailRendererTimeCache.Add(trailRenderer, trailRenderer.time);
				}
				
				//
				// trail renderer time
				// on pause, infinity
				// on resume, restore from cache
				//
				trailRenderer.time = Mathf.Infinity;
				if (!isPaused) {
					trailRenderer.time = mTrailRendererTimeCache[trailRenderer];
				}
			}
		}

		/// <summary>
		/// Resume enables every collected animator, including any that were disabled before the
		/// pause.
		/// </summary>
		private void SetPauseStateOnAnimators(bool isPaused) {
			foreach(Animator animator in mPausedAnimators) {
				//
				// on pause, animator.enabled = false <=> on resume, animator.enabled = true
				//
				animator.enabled = !isPaused;
			}
		}

		/// <summary>
		/// Each behaviour also fires its own PauseStateChanged event here.
		/// </summary>
		private void SetPauseStateOnPausableBehaviours(bool isPaused) {
			foreach(PausableBehaviour pausableBehaviour in mPausableBehaviours) {
				pausableBehaviour.Pause(isPaused);
			}
		}

		/// <summary>
		/// Resume calls Play on every collected system, so one that was stopped before the pause
		/// starts playing too.
		/// </summary>
		private void SetPauseStateOnParticleSystems(bool isPaused) {
			foreach(ParticleSystem particleSystem in mPausedParticleSystems) {
				if (isPaused) {
					//
					// on pause, particle system.Pause()
					//
					particleSystem.Pause();
				} else {
					//
					// on resume, particle system.Play()
					//
					particleSystem.Play();
				}
			}
		}

		/// <summary>
		/// Iterates the types captured at pause time, so each type's stored components reach the
		/// plugin registered for it. sPlugins must still hold those types on resume.
		/// </summary>
		private void SetPauseStateOnGenericComponents(bool isPaused)
		{
			foreach(Type type in mPausedGenericComponents.Keys) {
				BasePausableBehaviourGroupPlugin plugin = sPlugins[type];
				foreach(Component component in mPausedGenericComponents[type]) {
					plugin.SetPauseState(component, isPaused);
				}
			}
		}
	}
}
