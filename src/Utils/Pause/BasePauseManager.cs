/*
 * Turns Pause and Resume into lock add and remove calls on a semaphore, and hands the semaphore's
 * locked state to the subclass whenever the semaphore reports a change.
 */
using UnityEngine;

namespace peldador.Utils.Pause
{
	public abstract class BasePauseManager
	{

		Semaphore mSemaphore;

		public BasePauseManager()
		{
			if (mSemaphore == null) {
				mSemaphore = new Semaphore(SemaphoreStateChanged);
			}
		}

		private void SemaphoreStateChanged(Semaphore semaphore)
		{
			// Callbacks from any other semaphore are ignored.
			if (semaphore == mSemaphore) {
				HandlePauseStateChanged(semaphore.IsLocked);
			}
		}

		protected abstract void HandlePauseStateChanged(bool isPaused);

		//
		// PUBLIC API
		//

		public void Pause()
		{
			mSemaphore.AddLock();
		}

		public void Resume()
		{
			mSemaphore.RemoveLock();
		}
	}
}
