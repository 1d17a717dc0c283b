namespace peldador.Utils
{
	/// <summary>
	/// Counts the locks taken by several holders: it is locked while at least one lock is held, and
	/// its handler runs each time it turns locked or unlocked, not on every lock.
	/// </summary>
	public class Semaphore
	{
		public delegate void SemaphoreHandler(Semaphore semaphore);

		SemaphoreHandler mStateChangedHandler;
		int mLockCount;

		public Semaphore() {}

		public Semaphore(SemaphoreHandler stateChangedHandler)
		{
			mStateChangedHandler = stateChangedHandler;
		}

		public bool IsLocked { get { return mLockCount > 0; } }

		public void AddLock()
		{
			mLockCount++;
			// Only the first lock changes the state.
			if (mLockCount == 1) {
				OnStateChanged();
			}
		}

		/// <summary>
		/// Removing a lock when none is held has no effect, so the count never goes below zero.
		/// </summary>
		public void RemoveLock()
		{
			if (mLockCount > 0) {
				mLockCount--;
				// Only the last lock changes the state.
				if (mLockCount == 0) {
					OnStateChanged();
				}
			}
		}

		private void OnStateChanged()
		{
			if (mStateChangedHandler != null) {
				mStateChangedHandler(this);
			}
		}
	}
}
