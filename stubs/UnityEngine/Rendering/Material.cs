// Stand-in for the Unity engine: Material, the colour a renderer draws with (no shading).
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		[SerializeField]
		private Color mColor = Color.white;

		// Stand-in only: the engine makes materials from a shader; here a material starts white.
		public Material() {
		}

		public Material(Material source) {
			if (source != null) {
				mColor = source.mColor;
				name = source.name;
			}
		}

		public Color color { get { return mColor; } set { mColor = value; } }
	}
}
