// Stand-in for the Unity engine: Material, the colour and texture a renderer draws with (no shading).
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

		public Color color { get { return mColor; } set { mColor = value; } }

		public Texture mainTexture { get; set; }

		// How many times the texture repeats across the drawn surface on each axis.
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
	}
}
