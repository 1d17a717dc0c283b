// Stand-in for 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection, its name, bounds and texel size (no mesh).
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name = "";
	// The trimmed box, as the sprite's mesh covers it, in the sprite's own units.
	public Vector3 boundsCenter;
	public Vector3 boundsSize;
	// The box of the whole source image, transparent edges included.
	public Vector3 untrimmedBoundsCenter;
	public Vector3 untrimmedBoundsSize;
	// Size of one texture pixel in the sprite's units.
	public Vector2 texelSize = Vector2.one;

	public Bounds GetBounds() {
		return new Bounds(boundsCenter, boundsSize);
	}

	public Bounds GetUntrimmedBounds() {
		return new Bounds(untrimmedBoundsCenter, untrimmedBoundsSize);
	}
}
