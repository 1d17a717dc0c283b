// Stand-in for 2D Toolkit's tk2dSlicedSprite: a nine-sliced sprite whose size is kept as dimensions in texture pixels, with the
// game's conversions to and from its own (mesh) units.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);
	// Border widths as fractions of the current sprite's untrimmed size.
	public float borderLeft = 0.2f;
	public float borderRight = 0.2f;
	public float borderTop = 0.2f;
	public float borderBottom = 0.2f;

	public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; } }

	public tk2dSpriteDefinition GetCurrentSpriteDef() {
		return CurrentSprite;
	}

	// Mesh units per pixel: the sprite's texel size (one unit per pixel without a sprite) times the scale.
	private Vector2 UnitsPerPixel {
		get {
			Vector2 texel = CurrentSprite != null ? CurrentSprite.texelSize : Vector2.one;
			return new Vector2(texel.x * scale.x, texel.y * scale.y);
		}
	}

	public Vector2 GetWorldDimensions() {
		Vector2 unit = UnitsPerPixel;
		return new Vector2(_dimensions.x * unit.x, _dimensions.y * unit.y);
	}

	public float GetWidthDimensionFromWorldWidthDimension(float worldWidth) {
		return worldWidth / UnitsPerPixel.x;
	}

	public void SetWorldDimensionWidth(float worldWidth) {
		_dimensions = new Vector2(GetWidthDimensionFromWorldWidthDimension(worldWidth), _dimensions.y);
	}

	// The four borders in mesh units (zero without a sprite).
	public void GetWorldBordersSizes(out float left, out float right, out float top, out float bottom) {
		Vector3 size = CurrentSprite != null ? CurrentSprite.untrimmedBoundsSize : Vector3.zero;
		float width = Mathf.Abs(size.x * scale.x), height = Mathf.Abs(size.y * scale.y);
		left = borderLeft * width;
		right = borderRight * width;
		top = borderTop * height;
		bottom = borderBottom * height;
	}

	// The box of the sliced size, centred on the object's origin.
	public override Bounds GetBounds() {
		Vector2 world = GetWorldDimensions();
		return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(world.x), Mathf.Abs(world.y), 0f));
	}

	public override Bounds GetUntrimmedBounds() {
		return GetBounds();
	}
}
