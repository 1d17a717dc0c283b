// Stand-in for the Unity engine: Time, the clock that only the frame driver (Engine) moves.
using System;

namespace UnityEngine
{
	public static class Time
	{
		// Tolerance when comparing clock times, so sums of float steps reach their targets.
		internal const double Epsilon = 1e-6;

		// Scaled time since the first frame; during a fixed step, the time of that step.
		internal static double sTime;
		private static double sFrameTime;
		private static double sFixedTime;
		private static double sUnscaledTime;
		private static double sRealtime;
		private static double sFixedAccumulator;
		private static float sDeltaTime;
		private static float sUnscaledDeltaTime;
		private static bool sInFixedStep;

		// Inside FixedUpdate, the fixed step.
		public static float deltaTime { get { return sInFixedStep ? fixedDeltaTime : sDeltaTime; } }

		public static float unscaledDeltaTime { get { return sUnscaledDeltaTime; } }

		public static float time { get { return (float)sTime; } }

		public static float unscaledTime { get { return (float)sUnscaledTime; } }

		// The driver's total of frame times, not the wall clock, so runs repeat.
		public static float realtimeSinceStartup { get { return (float)sRealtime; } }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		// The most scaled time one frame may take, however long the driver's step.
		public static float maximumDeltaTime { get; set; } = 1f / 3f;

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;

		// Starts a frame of the given length; returns how many fixed steps it holds.
		internal static int BeginFrame(float unscaledDelta) {
			frameCount++;
			sUnscaledDeltaTime = unscaledDelta;
			sDeltaTime = Math.Min(unscaledDelta, maximumDeltaTime) * timeScale;
			sUnscaledTime += unscaledDelta;
			sRealtime += unscaledDelta;
			sFrameTime += sDeltaTime;
			sTime = sFrameTime;
			int steps = 0;
			if (fixedDeltaTime > 0f) {
				sFixedAccumulator += sDeltaTime;
				while (sFixedAccumulator + Epsilon >= fixedDeltaTime) {
					sFixedAccumulator -= fixedDeltaTime;
					steps++;
				}
			}
			return steps;
		}

		internal static void BeginFixedStep() {
			sInFixedStep = true;
			sFixedTime += fixedDeltaTime;
			sTime = sFixedTime;
		}

		internal static void EndFixedStep() {
			sInFixedStep = false;
			sTime = sFrameTime;
		}

		internal static void Reset() {
			sTime = 0.0;
			sFrameTime = 0.0;
			sFixedTime = 0.0;
			sUnscaledTime = 0.0;
			sRealtime = 0.0;
			sFixedAccumulator = 0.0;
			sDeltaTime = 0f;
			sUnscaledDeltaTime = 0f;
			sInFixedStep = false;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
			timeScale = 1f;
		}
	}
}
