// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: the list of sprite definitions a sprite's id points into.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int Count { get { return spriteDefinitions == null ? 0 : spriteDefinitions.Length; } }

	public bool IsValidSpriteId(int id) {
		return id >= 0 && id < Count && spriteDefinitions[id] != null;
	}

	// The id of the first sprite with that name, -1 when none has it.
	public int GetSpriteIdByName(string name) {
		for (int i = 0; i < Count; i++) {
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) {
				return i;
			}
		}
		return -1;
	}
}
