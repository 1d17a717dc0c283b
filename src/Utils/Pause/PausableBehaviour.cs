/*
 * Base behaviour whose per-frame work runs only while it is not paused. Subclasses override
 * UpdateWhenNotPaused instead of Update, and the pause managers and groups set the flag.
 */
using UnityEngine;

namespace peldador.Utils.Pause
{
	public class PausableBehaviour : MonoBehaviour
	{
		public delegate void PauseStateHandler(PausableBehaviour pausableBehaviour);

		public event PauseStateHandler PauseStateChanged;

		bool _mIsPaused;

		public bool IsPaused { get { return _mIsPaused; } }

		//
		// PAUSE
		//
		
		void Update() {
			if (!IsPaused) {
				UpdateWhenNotPaused();
			}
		}

		/// <summary>
		/// The subclass hook runs before external listeners are notified, so those listeners see
		/// the subclass already updated.
		/// </summary>
		internal void Pause(bool isPaused) {
			_mIsPaused = isPaused;
			OnPauseStateChanged();
			if (PauseStateChanged != null) {
				PauseStateChanged(this);
			}
		}

		protected virtual void OnPauseStateChanged() {}
		protected virtual void UpdateWhenNotPaused() {}
	}
}
