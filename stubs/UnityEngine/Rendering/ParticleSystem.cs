// Stand-in for the Unity engine: ParticleSystem, the play state of an effect (no particles are made).
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool mPlaying;
		private bool mPaused;
		private float mPlayedSeconds;
		private float mLastTime;

		// A looping system plays until stopped; another one stops by itself after duration plus startLifetime.
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;

		public bool isPlaying { get { Advance(); return mPlaying; } }
		public bool isPaused { get { return mPaused; } }

		public void Play() {
			if (!mPaused) {
				mPlayedSeconds = 0f;
			}
			mPlaying = true;
			mPaused = false;
			mLastTime = Time.time;
		}

		public void Stop() {
			mPlaying = false;
			mPaused = false;
		}

		public void Pause() {
			Advance();
			if (mPlaying) {
				mPlaying = false;
				mPaused = true;
			}
		}

		public void Clear() {
			mPlayedSeconds = 0f;
		}

		// Alive while playing or paused.
		public bool IsAlive() {
			Advance();
			return mPlaying || mPaused;
		}

		// Counts the game time since the last look, and ends a system that does not loop.
		private void Advance() {
			if (!mPlaying) {
				return;
			}
			float now = Time.time;
			mPlayedSeconds += Math.Max(0f, now - mLastTime);
			mLastTime = now;
			if (!loop && mPlayedSeconds >= duration + startLifetime) {
				mPlaying = false;
			}
		}
	}
}
