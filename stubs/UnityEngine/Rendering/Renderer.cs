// Stand-in for the Unity engine: Renderer, the drawing state of a GameObject (nothing is drawn).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool mEnabled = true;
		private Material mMaterial;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		// Counted as seen by a camera whenever it is enabled on an active GameObject.
		public bool isVisible {
			get {
				return mEnabled && gameObject != null && gameObject.activeInHierarchy;
			}
		}

		// This renderer's material, a white one made on first use.
		public Material material {
			get {
				if (mMaterial == null) {
					mMaterial = new Material();
				}
				return mMaterial;
			}
			set {
				mMaterial = value;
			}
		}

		// The unit box around the transform, scaled by the world scale.
		public Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
			}
		}
	}
}
