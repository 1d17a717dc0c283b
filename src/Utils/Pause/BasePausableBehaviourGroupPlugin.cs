/*
 * Lets a pausable group handle component types it has no built-in pause logic for.
 */
using UnityEngine;

namespace peldador.Utils.Pause
{
	public abstract class BasePausableBehaviourGroupPlugin
	{
		public abstract void SetPauseState(Component component, bool isPaused);
	}
}
