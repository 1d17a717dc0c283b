using UnityEngine;

namespace peldador.TextureLoader
{
	/// <summary>
	/// A tk2d sprite collection kept in Resources under its name.
	/// </summary>
	public class Tk2dSpriteCollectionTextureManager : BaseTextureManager
	{
		public Tk2dSpriteCollectionTextureManager(string collectionName) : base(collectionName) { }

		protected override Object LoadTexture()
		{
			return Resources.Load<tk2dSpriteCollectionData>(Path);
		}
	}
}
