// Stand-in for the Unity engine: coroutines, their yield instructions and AsyncOperation, and Invoke's delayed calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour mOwner;
		internal readonly IEnumerator mRoutine;
		internal bool mFinished;
		internal CoroutineRunner.Wait mWait;
		internal int mYieldFrame;
		internal double mResumeTime;
		internal Func<bool> mCondition;
		// Coroutines waiting for this one to finish.
		internal List<Coroutine> mWaiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			mOwner = owner;
			mRoutine = routine;
		}
	}

	// Resumes in the first frame at least this many seconds of scaled time later.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds) {
			mSeconds = seconds;
		}
	}

	// Resumes after this frame's LateUpdate.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Resumes after the next fixed step.
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A coroutine that yields it resumes once isDone.
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get; internal set; }

		internal AsyncOperation(bool done) {
			isDone = done;
			progress = done ? 1f : 0f;
		}

		internal void Complete() {
			isDone = true;
			progress = 1f;
		}
	}

	internal static class CoroutineRunner
	{
		internal enum Wait { Running, NextFrame, Seconds, EndOfFrame, FixedStep, Condition, Child }

		private sealed class InvokeEntry
		{
			internal MonoBehaviour Target;
			internal string MethodName;
			internal MethodInfo Method;
			internal double Due;
			internal bool Cancelled;
		}

		private static readonly List<Coroutine> sRunning = new List<Coroutine>();
		private static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			Coroutine coroutine = new Coroutine(owner, routine);
			sRunning.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		// Runs the routine to its next yield, or to its end.
		private static void Step(Coroutine coroutine) {
			while (!coroutine.mFinished) {
				coroutine.mWait = Wait.Running;
				bool more;
				try {
					more = coroutine.mRoutine.MoveNext();
				} catch (Exception exception) {
					Debug.LogException(exception);
					more = false;
				}
				if (coroutine.mFinished) {
					return;
				}
				if (!more) {
					Finish(coroutine);
					return;
				}
				if (Park(coroutine, coroutine.mRoutine.Current)) {
					return;
				}
			}
		}

		// Records what the coroutine waits for; false when it may go on at once (a nested routine already finished).
		private static bool Park(Coroutine coroutine, object yielded) {
			coroutine.mYieldFrame = Time.frameCount;
			coroutine.mCondition = null;
			if (yielded is null) {
				coroutine.mWait = Wait.NextFrame;
			} else if (yielded is WaitForSeconds) {
				coroutine.mWait = Wait.Seconds;
				coroutine.mResumeTime = Time.sTime + ((WaitForSeconds)yielded).mSeconds;
			} else if (yielded is WaitForEndOfFrame) {
				coroutine.mWait = Wait.EndOfFrame;
			} else if (yielded is WaitForFixedUpdate) {
				coroutine.mWait = Wait.FixedStep;
			} else if (yielded is WWW) {
				// A web request is waited on until it is done, from the next frame on, as the engine does.
				WWW request = (WWW)yielded;
				coroutine.mWait = Wait.Condition;
				coroutine.mCondition = () => request.isDone;
			} else if (yielded is Coroutine || yielded is IEnumerator) {
				Coroutine child = yielded as Coroutine ?? Start(coroutine.mOwner, (IEnumerator)yielded);
				if (child.mFinished) {
					return false;
				}
				if (child.mWaiters is null) {
					child.mWaiters = new List<Coroutine>();
				}
				child.mWaiters.Add(coroutine);
				coroutine.mWait = Wait.Child;
			} else if (yielded is AsyncOperation) {
				AsyncOperation operation = (AsyncOperation)yielded;
				coroutine.mWait = Wait.Condition;
				coroutine.mCondition = () => operation.isDone;
			} else {
				// Anything else with a bool isDone is waited on until done; other values wait a frame.
				PropertyInfo property = yielded.GetType().GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
				FieldInfo field = yielded.GetType().GetField("isDone", BindingFlags.Instance | BindingFlags.Public);
				coroutine.mWait = Wait.Condition;
				if (!(property is null) && property.PropertyType == typeof(bool)) {
					coroutine.mCondition = () => (bool)property.GetValue(yielded);
				} else if (!(field is null) && field.FieldType == typeof(bool)) {
					coroutine.mCondition = () => (bool)field.GetValue(yielded);
				} else {
					coroutine.mWait = Wait.NextFrame;
				}
			}
			return true;
		}

		private static void Finish(Coroutine coroutine) {
			coroutine.mFinished = true;
			sRunning.Remove(coroutine);
			if (!(coroutine.mWaiters is null)) {
				foreach (Coroutine waiter in coroutine.mWaiters) {
					if (!waiter.mFinished && waiter.mWait == Wait.Child) {
						Step(waiter);
					}
				}
			}
		}

		private static void Resume(Func<Coroutine, bool> isDue) {
			foreach (Coroutine coroutine in sRunning.ToArray()) {
				if (!coroutine.mFinished && isDue(coroutine)) {
					Step(coroutine);
				}
			}
		}

		// After each fixed step's FixedUpdate and physics.
		internal static void ResumeAfterFixedStep() {
			Resume(coroutine => coroutine.mWait == Wait.FixedStep);
		}

		// After Update: coroutines that yielded null or an operation in an earlier frame, or whose seconds are over;
		// then the Invokes that are due.
		internal static void ResumeAfterUpdate() {
			int frame = Time.frameCount;
			Resume(coroutine => {
				if (coroutine.mYieldFrame >= frame) {
					return false;
				}
				switch (coroutine.mWait) {
					case Wait.NextFrame:
						return true;
					case Wait.Seconds:
						return coroutine.mResumeTime <= Time.sTime + Time.Epsilon;
					case Wait.Condition:
						return coroutine.mCondition();
					default:
						return false;
				}
			});
			RunInvokes();
		}

		// After LateUpdate: those that yielded WaitForEndOfFrame before.
		internal static void ResumeEndOfFrame() {
			List<Coroutine> due = sRunning.FindAll(coroutine => coroutine.mWait == Wait.EndOfFrame);
			foreach (Coroutine coroutine in due) {
				if (!coroutine.mFinished && coroutine.mWait == Wait.EndOfFrame) {
					Step(coroutine);
				}
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine target, IEnumerator routine) {
			foreach (Coroutine coroutine in sRunning.ToArray()) {
				if (ReferenceEquals(coroutine.mOwner, owner) && (ReferenceEquals(coroutine, target) || (!(routine is null) && ReferenceEquals(coroutine.mRoutine, routine)))) {
					coroutine.mFinished = true;
					sRunning.Remove(coroutine);
				}
			}
		}

		internal static void StopAll(MonoBehaviour owner) {
			sRunning.RemoveAll(coroutine => {
				if (ReferenceEquals(coroutine.mOwner, owner)) {
					coroutine.mFinished = true;
					return true;
				}
				return false;
			});
		}

		internal static void AddInvoke(MonoBehaviour target, string methodName, float time) {
			MethodInfo method = MessageSet.Find(target.GetType(), methodName, null);
			if (method is null) {
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			sInvokes.Add(new InvokeEntry { Target = target, MethodName = methodName, Method = method, Due = Time.sTime + time });
		}

		internal static void CancelInvokes(MonoBehaviour target, string methodName) {
			sInvokes.RemoveAll(entry => {
				if (ReferenceEquals(entry.Target, target) && (methodName is null || entry.MethodName == methodName)) {
					entry.Cancelled = true;
					return true;
				}
				return false;
			});
		}

		internal static bool HasInvokes(MonoBehaviour target, string methodName) {
			return sInvokes.Exists(entry => ReferenceEquals(entry.Target, target) && (methodName is null || entry.MethodName == methodName));
		}

		// Due calls run while the script's GameObject is active in the hierarchy.
		private static void RunInvokes() {
			foreach (InvokeEntry entry in sInvokes.ToArray()) {
				if (entry.Cancelled || entry.Due > Time.sTime + Time.Epsilon || !entry.Target.gameObject.activeInHierarchy) {
					continue;
				}
				sInvokes.Remove(entry);
				Lifecycle.Send(entry.Target, entry.Method, null);
			}
		}

		internal static void Reset() {
			foreach (Coroutine coroutine in sRunning) {
				coroutine.mFinished = true;
			}
			sRunning.Clear();
			sInvokes.Clear();
		}
	}
}
