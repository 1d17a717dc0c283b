/*
 * Loads scenes behind a loading view through one hidden, persistent component whose coroutine
 * drives the switch. Initialize stores the view factory and a forced delay, and it has to run
 * before LoadAnotherScene, which calls that factory. The coroutine pauses physics, raises
 * OnBeginLoadingLevel and waits the delay. It then clears layers and sound locks, saves and
 * recharges pools while the old scene still exists, and loads the new scene asynchronously.
 * Finally it raises OnEndLoadingLevel, frees unused assets, closes the view, runs the caller's
 * action and resumes physics.
 */
using System;
using System.Collections;
using UnityEngine;
using peldador.Utils;
using peldador.NewToyWars;
using peldador.Utils.Pause;
using peldador.Utils.LayerSystem;
using peldador.NewToyWars.Loading;
using static peldador.NewToyWars.PersistenceBridge;

namespace peldador.NewToyWars.Loading
{

	public class LoadingManager : MonoBehaviour
	{

		private static LoadingManager _sInstance;
		private static string _sLastLoadedScene;
		private static float sForcedDelay;
		private static Func<ILoadingView> sCreateLoadingViewHandler;

		public delegate void LoadingHandler (string loadingLevelName);
		/// <summary>
		/// Delegate executado quando o level começa a carregar
		/// </summary>
		public static event LoadingHandler OnBeginLoadingLevel;
		/// <summary>
		/// Delegate executado quando o level termina de carregar
		/// </summary>
		public static event LoadingHandler OnEndLoadingLevel;

		private static LoadingManager Instance { get {return _sInstance;} }

		public static string LastLoadedScene { get { return _sLastLoadedScene; } }

		static LoadingManager ()
		{
			_sInstance = new GameObject (typeof(LoadingManager).Name).AddComponent <LoadingManager> ();
			// Keeps the host object across scene loads; the load coroutine runs on it and would
			// stop when the old scene is torn down.
			DontDestroyOnLoad (_sInstance.gameObject);
		}

		public static void Initialize (Func<ILoadingView> createLoadingViewHandler, float forcedDelay)
		{
			sCreateLoadingViewHandler = createLoadingViewHandler;
			sForcedDelay = forcedDelay;
		}

		public static void LoadAnotherScene (string sceneName, Action afterLoadAction = null)
		{

			// Captured before the switch, so moving from scene A to scene B leaves LastLoadedScene
			// as A.
			_sLastLoadedScene = Application.loadedLevelName;

			ILoadingView loadingView = sCreateLoadingViewHandler ();
			Instance.StartCoroutine (Instance.LoadScene (sceneName, loadingView, afterLoadAction));
		}

		private IEnumerator LoadScene (string sceneName, ILoadingView loadingView, Action afterLoadAction)
		{
			PhysicsPauseManager.Instance.Pause ();

			if (OnBeginLoadingLevel != null) {
				OnBeginLoadingLevel (sceneName);
			}

			yield return new WaitForSeconds (sForcedDelay);

			// Layers are cleared (with the volume locks they hold, as they leave without their exit
			// effect) and progress saved before the old scene goes away, while its objects still exist.
			LayerManager.Instance.ClearAllLayers ();
			MedievalToyWars.SoundController.RemoveAllLowerLocks ();

			PersistenceManager.Save ();

			PoolManager.Instance.RechargePools ();

			AsyncOperation loadOperation = Application.LoadLevelAsync (sceneName);

			while (!loadOperation.isDone) {
				yield return null;
			}

			if (OnEndLoadingLevel != null) {
				OnEndLoadingLevel (sceneName);
			}

			AsyncOperation unloadOperation = Resources.UnloadUnusedAssets ();
			while (!unloadOperation.isDone) {
				yield return null;
			}	

			// Waiting for the end of the frame lets one frame of the new scene render before the
			// view closes.
			yield return new WaitForEndOfFrame ();

			loadingView.Close ();

			if (afterLoadAction != null) {
				afterLoadAction ();
			}

			// Physics resumes only after afterLoadAction, so that action runs with physics still
			// paused.
			PhysicsPauseManager.Instance.Resume ();



			yield return loadOperation;
		}
	}
}
