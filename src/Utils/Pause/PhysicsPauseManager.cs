/*
 * A single shared instance that, on each pause state change, forwards the state to every active
 * PausableBehaviourGroup. Each group then freezes or restores the physics, trails, animators,
 * particles and plugin-handled components beneath it.
 */
using UnityEngine;

namespace peldador.Utils.Pause
{
	public class PhysicsPauseManager : BasePauseManager
	{
		//
		// SINGLETON
		//
		
		public static PhysicsPauseManager Instance { get; private set; }
		
		static PhysicsPauseManager() {
			Instance = new PhysicsPauseManager();
		}
		
		//
		// METHODS
		//

		protected override void HandlePauseStateChanged(bool isPaused)
		{
			foreach(PausableBehaviourGroup pausableBehaviourGroup in GameObject.FindObjectsOfType<PausableBehaviourGroup>()) {
				pausableBehaviourGroup.SetPauseState(isPaused);
			}
		}
	}
}
