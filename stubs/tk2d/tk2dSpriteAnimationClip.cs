// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: a named list of frames played at a rate, and how playback wraps.
using System;

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode {
		// Repeats all frames.
		Loop,
		// Plays the frames before loopStart once, then repeats from loopStart.
		LoopSection,
		// Plays once, stops on the last frame and raises AnimationCompleted.
		Once,
		// Goes forth and back (0 1 2 1 0 1 ...).
		PingPong,
		// Shows the first frame only.
		Single
	}

	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	// Frames per second.
	public float fps = 30f;
	public int loopStart;
	public WrapMode wrapMode = WrapMode.Loop;

	public int FrameCount { get { return frames == null ? 0 : frames.Length; } }

	public tk2dSpriteAnimationFrame GetFrame(int frame) {
		return frames[frame];
	}

	// Seconds one pass over all frames takes.
	public float GetTotalTime() {
		return fps > 0f ? FrameCount / fps : 0f;
	}
}
