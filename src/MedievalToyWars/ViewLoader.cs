using peldador.NewToyWars;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Single shared instance that makes the game's views from the editor's view prefabs, each
	/// found in Resources under Prefabs/Views by its ViewsNames name (Prefabs/Views/PopupView).
	/// </summary>
	public class ViewLoader
	{
		//
		// SINGLETON
		//

		public static ViewLoader Instance { get; private set; }

		static ViewLoader() {
			Instance = new ViewLoader();
		}

		//
		// VIEWS
		//

		/// <summary>
		/// Returns a new copy of the view's prefab, awake but not yet a layer: the caller adds it
		/// through LayerManager.AddLayerOnTop, with its datapack, when it should show.
		/// </summary>
		public GameObject LoadView(ViewsNames viewName)
		{
			return Object.Instantiate(Resources.Load<GameObject>(Folders.Prefabs + "/" + Folders.Views + "/" + viewName));
		}
	}
}
