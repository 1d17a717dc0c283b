using UnityEngine;

namespace peldador.TextureLoader
{
	/// <summary>
	/// A plain texture at a Resources path.
	/// </summary>
	public class UnityTextureManager : BaseTextureManager
	{
		public UnityTextureManager(string path) : base(path) { }

		protected override Object LoadTexture()
		{
			return Resources.Load<Texture>(Path);
		}
	}
}
