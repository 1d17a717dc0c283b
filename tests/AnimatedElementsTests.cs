/*
 * Checks that King reports the end of its talk on the clip frame whose event says so, using a
 * hand-built animation library on King's own object.
 */
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.InterfaceElements;
using UnityEngine;
using Xunit;

namespace peldador.Tests
{
	public class AnimatedElementsTests
	{
		/// <summary>
		/// Builds a Once clip at 10 fps. Each entry makes one frame whose spriteId is its index,
		/// and a non-null entry makes that frame trigger an event with that text.
		/// </summary>
		static tk2dSpriteAnimationClip Clip(string name, params string[] eventInfos) {
			var frames = new tk2dSpriteAnimationFrame[eventInfos.Length];
			for (int i = 0; i < frames.Length; i++) {
				frames[i] = new tk2dSpriteAnimationFrame { spriteId = i, triggerEvent = eventInfos[i] != null, eventInfo = eventInfos[i] ?? string.Empty };
			}
			return new tk2dSpriteAnimationClip { name = name, fps = 10f, frames = frames, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once };
		}

		[Fact]
		public void TheKingFinishesTalkingOnTheClipsEventFrame() {
			TestScene.Fresh();
			var kingObject = new GameObject("King");
			var library = kingObject.AddComponent<tk2dSpriteAnimation>();
			library.clips = new[] { Clip(KingAnimations.Talking.ToString(), null, "Blink", "FinishedTalking") };
			var king = kingObject.AddComponent<King>();
			var animator = kingObject.GetComponent<tk2dSpriteAnimator>();
			animator.Library = library;
			int finished = 0;
			king.OnFinishedTalking += talkingKing => finished++;

			king.PlayAnimation(KingAnimations.Talking);
			// At 10 fps a 0.1 s frame moves the clip about one frame, so the FinishedTalking frame
			// (index 2) is not yet reached here.
			Engine.RunFrames(1, 0.1f);
			Assert.Equal(0, finished);
			Engine.RunFrames(3, 0.1f);
			// The next three frames pass index 2, and the Once clip rests on its last sprite, 2.
			Assert.Equal(1, finished);
			Assert.Equal(2, animator.Sprite.spriteId);
		}
	}
}
