// Stand-in for 2D Toolkit's tk2dSpriteAnimation: the library of clips a sprite animator plays from.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	// The first clip with that name, null when none has it.
	public tk2dSpriteAnimationClip GetClipByName(string clipName) {
		int id = GetClipIdByName(clipName);
		return id < 0 ? null : clips[id];
	}

	public int GetClipIdByName(string clipName) {
		for (int i = 0; clips != null && i < clips.Length; i++) {
			if (clips[i] != null && clips[i].name == clipName) {
				return i;
			}
		}
		return -1;
	}

	public tk2dSpriteAnimationClip GetClipById(int id) {
		return clips != null && id >= 0 && id < clips.Length ? clips[id] : null;
	}
}
