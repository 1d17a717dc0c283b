// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite's collection, sprite id, colour and scale, kept as state (nothing is drawn).
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] private tk2dSpriteCollectionData collection;
	[SerializeField] private int _spriteId;
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Vector3 _scale = Vector3.one;

	public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }

	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }

	public Color color { get { return _color; } set { _color = value; } }

	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	// The definition the sprite id points at in the collection; null without a collection or for an id it lacks.
	public tk2dSpriteDefinition CurrentSprite {
		get { return collection != null && collection.IsValidSpriteId(_spriteId) ? collection.spriteDefinitions[_spriteId] : null; }
	}

	public void SetSprite(int newSpriteId) {
		_spriteId = newSpriteId;
	}

	// Looks the name up in the current collection; an unknown name is logged and the sprite stays as it was.
	public bool SetSprite(string spriteName) {
		return SetSprite(collection, spriteName);
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId) {
		if (newCollection != null) {
			collection = newCollection;
		}
		_spriteId = newSpriteId;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName) {
		int id = newCollection != null ? newCollection.GetSpriteIdByName(spriteName) : -1;
		if (id < 0) {
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		SetSprite(newCollection, id);
		return true;
	}

	// The trimmed box of the current sprite times the sprite's scale, in the object's local space; empty without a sprite.
	public virtual Bounds GetBounds() {
		return Scaled(CurrentSprite != null ? CurrentSprite.GetBounds() : new Bounds(Vector3.zero, Vector3.zero));
	}

	public virtual Bounds GetUntrimmedBounds() {
		return Scaled(CurrentSprite != null ? CurrentSprite.GetUntrimmedBounds() : new Bounds(Vector3.zero, Vector3.zero));
	}

	protected Bounds Scaled(Bounds bounds) {
		Vector3 c = bounds.center, s = bounds.size;
		return new Bounds(new Vector3(c.x * _scale.x, c.y * _scale.y, c.z * _scale.z),
			new Vector3(Mathf.Abs(s.x * _scale.x), Mathf.Abs(s.y * _scale.y), Mathf.Abs(s.z * _scale.z)));
	}
}
