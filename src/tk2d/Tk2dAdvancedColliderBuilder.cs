using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// Keeps the object's BoxCollider on the shape of the sprite it shows. 2D Toolkit fits a sprite's collider once; characters
	/// whose frames change shape call RefreshAdvancedColliders from their animation events so the hits follow the frame shown.
	/// </summary>
	[RequireComponent(typeof(BoxCollider))]
	public class Tk2dAdvancedColliderBuilder : MonoBehaviour {
		private void Start() {
			RefreshAdvancedColliders();
		}

		/// <summary>
		/// Fits the collider to the bounds of the current sprite in x and y; its depth stays as it was.
		/// </summary>
		public void RefreshAdvancedColliders() {
			Bounds bounds = GetComponent<tk2dBaseSprite>().GetBounds();
			BoxCollider boxCollider = GetComponent<BoxCollider>();
			boxCollider.center = new Vector3(bounds.center.x, bounds.center.y, boxCollider.center.z);
			boxCollider.size = new Vector3(bounds.size.x, bounds.size.y, boxCollider.size.z);
		}
	}
}
