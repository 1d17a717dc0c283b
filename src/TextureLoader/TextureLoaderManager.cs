using System.Collections.Generic;
using UnityEngine;

namespace peldador.TextureLoader
{
	/// <summary>
	/// Keeps the textures the game loads and releases by hand, each registered once under a name
	/// with the manager that knows how to load it.
	/// </summary>
	public static class TextureLoaderManager
	{
		private static Dictionary<string, BaseTextureManager> sTextureManagers = new Dictionary<string, BaseTextureManager>();

		/// <summary>
		/// Registering a second manager under the same name throws.
		/// </summary>
		public static void AddTextureManager(string textureName, BaseTextureManager textureManager)
		{
			sTextureManagers.Add(textureName, textureManager);
		}

		/// <summary>
		/// Every other member throws for a name that was never registered.
		/// </summary>
		public static bool IsLoaded(string textureName)
		{
			return sTextureManagers[textureName].IsLoaded;
		}

		public static void Load(string textureName)
		{
			sTextureManagers[textureName].Load();
		}

		public static void Unload(string textureName)
		{
			sTextureManagers[textureName].Unload();
		}

		/// <summary>
		/// Null while the texture is not loaded, or when its asset is not of that type.
		/// </summary>
		public static T GetTexture<T>(string textureName) where T : Object
		{
			return sTextureManagers[textureName].Texture as T;
		}
	}
}
