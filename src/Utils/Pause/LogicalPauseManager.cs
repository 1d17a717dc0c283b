/*
 * A single shared instance that, on each pause state change, sets that state on every active
 * PausableBehaviour in the loaded scenes.
 */
using UnityEngine;

namespace peldador.Utils.Pause
{
	public class LogicalPauseManager : BasePauseManager
	{
		//
		// SINGLETON
		//
		
		public static LogicalPauseManager Instance { get; private set; }
		
		static LogicalPauseManager() {
			Instance = new LogicalPauseManager();
		}
		
		//
		// METHODS
		//

		protected override void HandlePauseStateChanged(bool isPaused)
		{
			GameObject.FindObjectsOfType<PausableBehaviour>().ForEach(pausableBehaviour =>
				pausableBehaviour.Pause(isPaused)
			);
		}
	}
}
