// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays the clips of its library over the sprite on the same object, setting the
// sprite of each frame at the clip's rate, raising AnimationEventTriggered on frames with an event and AnimationCompleted when a
// Once clip ends.
using System;
using UnityEngine;

[RequireComponent(typeof(tk2dBaseSprite))]
public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField] private tk2dSpriteAnimation library;
	[SerializeField] private int defaultClipId;
	// Plays the default clip at Start.
	public bool playAutomatically;

	// Plain delegates, as in the plug-in: callers assign a single handler.
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	private tk2dBaseSprite mSprite;
	private tk2dSpriteAnimationClip mCurrentClip;
	// Time played in the clip, in frames; mStep is the last whole frame entered (-1 before the first).
	private float mClipTime;
	private int mStep = -1;
	private bool mPlaying;
	// Changed by every Play and Stop, so that a call from a handler ends the update that raised it.
	private int mPlayCount;

	public tk2dSpriteAnimation Library { get { return library; } set { library = value; } }

	public tk2dSpriteAnimationClip DefaultClip { get { return library != null ? library.GetClipById(defaultClipId) : null; } }

	public tk2dBaseSprite Sprite {
		get {
			if (mSprite == null) {
				mSprite = GetComponent<tk2dBaseSprite>();
			}
			return mSprite;
		}
	}

	public bool Playing { get { return mPlaying; } }

	public bool IsPlaying(string clipName) {
		return mPlaying && mCurrentClip != null && mCurrentClip.name == clipName;
	}

	public bool IsPlaying(tk2dSpriteAnimationClip clip) {
		return mPlaying && mCurrentClip == clip;
	}

	public tk2dSpriteAnimationClip GetClipByName(string clipName) {
		return library != null ? library.GetClipByName(clipName) : null;
	}

	private void Start() {
		if (playAutomatically) {
			Play(DefaultClip);
		}
	}

	// Plays the current clip again, or the default clip when none was played.
	public void Play() {
		Play(mCurrentClip ?? DefaultClip);
	}

	public void Play(string clipName) {
		tk2dSpriteAnimationClip clip = GetClipByName(clipName);
		if (clip == null) {
			Debug.LogError("Unable to find clip named '" + clipName + "' in library");
			return;
		}
		Play(clip);
	}

	// Starts the clip from its first frame, which is shown at once.
	public void Play(tk2dSpriteAnimationClip clip) {
		mPlayCount++;
		mCurrentClip = clip;
		mClipTime = 0f;
		mStep = -1;
		mPlaying = clip != null && clip.FrameCount > 0 && clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single;
		if (clip != null && clip.FrameCount > 0) {
			EnterStep(clip, 0, mPlayCount);
		}
	}

	// Stops on the frame shown; the clip stays current.
	public void Stop() {
		mPlayCount++;
		mPlaying = false;
	}

	public virtual void LateUpdate() {
		UpdateAnimation(Time.deltaTime);
	}

	// Advances the playing clip by deltaTime seconds, entering every frame passed on the way.
	public void UpdateAnimation(float deltaTime) {
		tk2dSpriteAnimationClip clip = mCurrentClip;
		if (!mPlaying || clip == null) {
			return;
		}
		int playCount = mPlayCount;
		mClipTime += deltaTime * clip.fps;
		int target = (int)Math.Floor(mClipTime);
		while (mStep < target) {
			if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && mStep + 1 >= clip.FrameCount) {
				mPlaying = false;
				if (AnimationCompleted != null) {
					AnimationCompleted(this, clip);
				}
				return;
			}
			if (!EnterStep(clip, mStep + 1, playCount)) {
				return;
			}
		}
	}

	// Shows the frame of the step and raises its event; false when a handler played or stopped something meanwhile.
	private bool EnterStep(tk2dSpriteAnimationClip clip, int step, int playCount) {
		mStep = step;
		int frameIndex = FrameOfStep(clip, step);
		tk2dSpriteAnimationFrame frame = clip.frames[frameIndex];
		if (frame == null) {
			return true;
		}
		if (Sprite != null) {
			if (frame.spriteCollection != null) {
				Sprite.SetSprite(frame.spriteCollection, frame.spriteId);
			} else {
				Sprite.SetSprite(frame.spriteId);
			}
		}
		if (frame.triggerEvent && AnimationEventTriggered != null) {
			AnimationEventTriggered(this, clip, frameIndex);
		}
		return playCount == mPlayCount;
	}

	private static int FrameOfStep(tk2dSpriteAnimationClip clip, int step) {
		int count = clip.FrameCount;
		switch (clip.wrapMode) {
			case tk2dSpriteAnimationClip.WrapMode.Loop:
				return step % count;
			case tk2dSpriteAnimationClip.WrapMode.LoopSection:
				int start = Mathf.Clamp(clip.loopStart, 0, count - 1);
				return step < start ? step : start + (step - start) % (count - start);
			case tk2dSpriteAnimationClip.WrapMode.PingPong:
				if (count < 2) {
					return 0;
				}
				int period = 2 * count - 2;
				int index = step % period;
				return index < count ? index : period - index;
			default:
				return Mathf.Min(step, count - 1);
		}
	}
}
