using System.IO;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Builds asset paths that differ between edit time and play time.
	/// </summary>
	public static class PathHelper
	{

		private static string _mAssetsFolderName = "Assets";

		/// <summary>
		/// Gets or sets the name of the assets folder.
		/// </summary>
		/// <value>The name of the assets folder.</value>
		public static string AssetsFolderName {
			get {
				return _mAssetsFolderName;
			}
			set {
				_mAssetsFolderName = value;
			}
		}

		/// <summary>
		/// Returns the complete path to asset.
		/// </summary>
		/// <returns>The complete path to asset.</returns>
		/// <param name="path">Path.</param>
		/// <param name="extension">Extension.</param>
		/// <param name="addition">Addition.</param>
		public static string CompletePathToAsset(string path, string extension = "", string addition = "")
		{
			string completePath = path;

			// An empty extension or addition leaves the path unchanged; they are compared with the
			// empty string, so null counts as present.
			if (extension != string.Empty) {
				completePath = completePath.WithExtension(extension);
			}
			
			if (addition != string.Empty) {
				// The addition is a folder placed in front, e.g. "Pool" with addition "Resources"
				// gives "Resources/Pool".
				completePath = Path.Combine(addition, completePath);
			}
			
			// Outside play mode the path is rooted at the assets folder, e.g.
			// "Assets/Resources/Pool.asset"; in play mode it stays relative.
			if (!Application.isPlaying) {
				return Path.Combine(AssetsFolderName, completePath);
			}

			return completePath;
		}
		
		public static string CompletePathToAsset(string path, string extension = "", params string[] additions)
		{
			string additionsString = string.Empty;
			// Additions are joined in order, e.g. "A", "B" gives "A/B", before being used as one
			// folder prefix.
			additions.ForEach(addition => additionsString = Path.Combine(additionsString, addition));
			return CompletePathToAsset(path, extension, additionsString);
		}
	}
}
