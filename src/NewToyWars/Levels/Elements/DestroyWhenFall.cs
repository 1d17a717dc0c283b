/*
 * Destroys its GameObject during Update once every renderer on it and its children has fallen out
 * of view below the camera.
 */
using System.Collections.Generic;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements {
	/// <summary>
	/// Destruye cualquier objeto en cuanto su renderer parent y todos sus hijos están
	/// fuera de la cámara.
	/// </summary>
	[DisallowMultipleComponent]
	public class DestroyWhenFall : MonoBehaviour {
		private Camera mCamera;

		public bool NeedsToDestroy
		{
			get {
				Vector3 ortographicSize = mCamera.GetOrtographicDrawingSize ();

				List<Renderer> renderers = new List <Renderer> ();
				Renderer renderer = GetComponent<Renderer> ();
				if (renderer != null) {
					renderers.Add (renderer);
				}
				// GetComponentsInChildren also returns this object's own renderer, so it can be
				// listed twice without changing the result. With no renderers the loop is empty
				// and the result is true.
				renderers.AddRange (GetComponentsInChildren<Renderer> ());

				Vector3 cameraPosition = mCamera.transform.position;

				foreach (var draw in renderers) {
					// A renderer counts as fallen only when it is not visible and lies below
					// camera y minus half the drawing height. For example, with camera y 0 and
					// height 10, that means below -5. Any other renderer keeps the object alive.
					if (!draw.isVisible && draw.transform.position.y < cameraPosition.y - ortographicSize.y / 2f) continue;
					return false;
				}
				return true;
			}
		}

		private void Awake() {
			mCamera = gameObject.GetParentCamera ();
		}

		private void Update() {
			if (NeedsToDestroy) {
				Destroy (gameObject);
			}
		}
	}
}
