using UnityEngine;

namespace peldador.TextureLoader
{
	/// <summary>
	/// Loads and releases one texture asset on demand and keeps whether it is loaded.
	/// </summary>
	public abstract class BaseTextureManager
	{
		protected BaseTextureManager(string path)
		{
			Path = path;
		}

		/// <summary>
		/// Where the asset is in Resources.
		/// </summary>
		public string Path { get; private set; }

		/// <summary>
		/// The loaded asset, null while unloaded.
		/// </summary>
		public Object Texture { get; private set; }

		public bool IsLoaded { get; private set; }

		public void Load()
		{
			Texture = LoadTexture();
			IsLoaded = true;
		}

		/// <summary>
		/// Drops the reference, so the asset goes with the next unused-assets sweep.
		/// </summary>
		public void Unload()
		{
			Texture = null;
			IsLoaded = false;
		}

		protected abstract Object LoadTexture();
	}
}
