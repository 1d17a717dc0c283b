// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame: the sprite one frame of a clip shows, and the event it may raise.
using System;

[Serializable]
public class tk2dSpriteAnimationFrame
{
	// Null keeps the animated sprite's own collection.
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	// When set, entering this frame raises the animator's AnimationEventTriggered.
	public bool triggerEvent;
	public string eventInfo = "";
	public int eventInt;
	public float eventFloat;
}
