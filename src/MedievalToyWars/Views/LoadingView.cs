using peldador.NewToyWars.Loading;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
	/// <summary>
	/// Layer shown on top of everything while LoadingManager switches scenes. It survives the
	/// scene load and the layers' clean-up, and goes away when LoadingManager closes it.
	/// </summary>
	public class LoadingView : IInputReceivable, ILoadingView
	{
		#region ILoadingView implementation.

		public GameObject GameObject
		{
			get { return gameObject; }
		}

		public void Close()
		{
			LayerManager.Instance.RemoveLayerInstantly(gameObject, true);
		}

		#endregion


		#region IInputReceivable overrides.

		public override bool ShouldRemoveOnClean
		{
			get { return false; }
		}

		public override void OnStart() {}

		#endregion


		/// <summary>
		/// The factory given to LoadingManager.Initialize: a new view, already on top of the layers.
		/// Like every layer it holds one slice; the slice has no effect, so it shows at once.
		/// </summary>
		public static ILoadingView Create()
		{
			var loadingView = new GameObject(typeof(LoadingView).Name, typeof(Camera)).AddComponent<LoadingView>();
			new GameObject(typeof(LayerSlice).Name, typeof(LayerSlice)).transform.parent = loadingView.transform;
			DontDestroyOnLoad(loadingView.gameObject);
			LayerManager.Instance.AddLayerOnTop(loadingView.gameObject, true);
			return loadingView;
		}
	}
}
