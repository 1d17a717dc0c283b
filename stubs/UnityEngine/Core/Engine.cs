// Stand-in for the Unity engine: the player's frame loop, driven by the host program and by tests.
using System;

namespace UnityEngine
{
	public static class Engine
	{
		private static bool sInFrame;

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// One frame: pending Starts, the fixed steps (FixedUpdate, physics, WaitForFixedUpdate), Update, coroutines
		// and Invokes that are due, LateUpdate, end-of-frame coroutines, then pending destroys and level loads.
		public static void RunFrame(float deltaTime) {
			if (sInFrame) {
				throw new InvalidOperationException("Engine.RunFrame cannot run inside a frame.");
			}
			sInFrame = true;
			try {
				int fixedSteps = Time.BeginFrame(deltaTime);
				Input.BeginFrame();
				Lifecycle.RunPendingStarts();
				for (int step = 0; step < fixedSteps; step++) {
					Time.BeginFixedStep();
					try {
						Lifecycle.RunFrameMessage(messages => messages.FixedUpdate);
						Physics.Simulate(Time.fixedDeltaTime);
						CoroutineRunner.ResumeAfterFixedStep();
					} finally {
						Time.EndFixedStep();
					}
				}
				Lifecycle.RunFrameMessage(messages => messages.Update);
				CoroutineRunner.ResumeAfterUpdate();
				Lifecycle.RunFrameMessage(messages => messages.LateUpdate);
				CoroutineRunner.ResumeEndOfFrame();
				Lifecycle.ProcessDestroys();
				Application.ProcessLevelLoads();
				Lifecycle.Compact();
			} finally {
				sInFrame = false;
			}
		}

		// Runs up to count frames, stopping once Application.Quit has been called; returns the number run.
		public static int RunFrames(int count, float deltaTime) {
			int run = 0;
			while (run < count && !QuitRequested) {
				RunFrame(deltaTime);
				run++;
			}
			return run;
		}

		// As when the player is sent to the background (true) or brought back (false): OnApplicationFocus and
		// OnApplicationPause to every script that has woken on an active GameObject.
		public static void SendApplicationPause(bool paused) {
			if (paused) {
				Lifecycle.SendToAll(messages => messages.OnApplicationFocus, false);
				Lifecycle.SendToAll(messages => messages.OnApplicationPause, true);
			} else {
				Lifecycle.SendToAll(messages => messages.OnApplicationPause, false);
				Lifecycle.SendToAll(messages => messages.OnApplicationFocus, true);
			}
		}

		// Between tests: destroys every object but the prefabs at once (scripts get OnDisable and OnDestroy), and clears the scene,
		// coroutines, time, input, screen, reachability, level name and LevelLoaded handlers, the random sequence,
		// registered and cached resources, physics contacts and the quit flag. PlayerPrefs and folders are kept.
		public static void Reset() {
			if (sInFrame) {
				throw new InvalidOperationException("Engine.Reset cannot run inside a frame.");
			}
			CoroutineRunner.Reset();
			Lifecycle.Reset();
			CoroutineRunner.Reset();
			Application.Reset();
			Resources.Reset();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Random.InitState(0);
			Physics.Reset();
			QuitRequested = false;
		}
	}
}
