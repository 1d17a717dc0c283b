// Stand-in for the Unity engine: MonoBehaviour, the base of scripts, with coroutines and delayed calls.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Where this script is in its life: Awake run, OnEnable run (and no OnDisable since), Start run.
		internal bool mAwoken;
		internal bool mEnableSent;
		internal bool mStarted;
		private MessageSet mMessages;

		internal MessageSet Messages {
			get {
				if (mMessages is null) {
					mMessages = MessageSet.For(GetType());
				}
				return mMessages;
			}
		}

		// Runs the routine up to its first yield at once; refused (null) while the GameObject is inactive.
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine is null) {
				throw new ArgumentNullException("routine");
			}
			if (mGameObject is null || mIsDestroyed || !mGameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return CoroutineRunner.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine) {
			CoroutineRunner.Stop(this, routine, null);
		}

		public void StopCoroutine(IEnumerator routine) {
			CoroutineRunner.Stop(this, null, routine);
		}

		// Calls the named method of this script (no parameters) after time seconds of scaled time.
		public void Invoke(string methodName, float time) {
			CoroutineRunner.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke() {
			CoroutineRunner.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName) {
			CoroutineRunner.CancelInvokes(this, methodName);
		}

		public bool IsInvoking() {
			return CoroutineRunner.HasInvokes(this, null);
		}

		public bool IsInvoking(string methodName) {
			return CoroutineRunner.HasInvokes(this, methodName);
		}
	}
}
