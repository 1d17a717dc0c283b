using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Loads assets named after their type from the Resources folder.
	/// </summary>
	public static class ResourceLoader
	{
		/// <summary>
		/// Kind of file the asset is saved as in the project.
		/// </summary>
		public enum ResourceExtension
		{
			Asset
		}

		/// <summary>
		/// Loads the asset named after T from a folder under Resources (empty for its root); null if
		/// it is missing. Resources paths carry no extension, so the extension only names the kind
		/// of file expected.
		/// </summary>
		public static T Load<T>(string folder, ResourceExtension extension) where T : Object
		{
			return Resources.Load<T>(System.IO.Path.Combine(folder, typeof(T).Name));
		}
	}
}
