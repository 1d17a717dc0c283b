// Stand-in for the Unity engine: Application, the running player (current level, level loads, network state, quit).
// systemLanguage, the device language, is English unless a host or test sets it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		private static readonly List<KeyValuePair<string, AsyncOperation>> sPendingLoads = new List<KeyValuePair<string, AsyncOperation>>();

		// Raised after a level load has destroyed the old scene and switched loadedLevelName, with the level's name,
		// so the host or a test can build what the scene would hold (no scene files exist).
		public static event Action<string> LevelLoaded;

		// Raised for each exception the game logs (Debug.LogException), as Unity does for every message; the host counts exceptions through it.
		public static event Action<string, string, LogType> logMessageReceived;

		internal static void RaiseLogMessage(string condition, string stackTrace, LogType type) {
			if (logMessageReceived != null) {
				logMessageReceived(condition, stackTrace, type);
			}
		}

		// Settable, so the host can name the first scene.
		public static string loadedLevelName { get; set; } = string.Empty;

		public static bool isPlaying { get { return true; } }

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// At the end of this frame: destroys every root object not kept by DontDestroyOnLoad, switches
		// loadedLevelName, raises LevelLoaded, then marks the operation done.
		public static AsyncOperation LoadLevelAsync(string levelName) {
			AsyncOperation operation = new AsyncOperation(false);
			sPendingLoads.Add(new KeyValuePair<string, AsyncOperation>(levelName, operation));
			return operation;
		}

		public static void OpenURL(string url) {
			Debug.Log("Application.OpenURL: " + url);
		}

		// Sends OnApplicationQuit once, saves PlayerPrefs and asks the frame driver to stop.
		public static void Quit() {
			if (Engine.QuitRequested) {
				return;
			}
			Engine.QuitRequested = true;
			Lifecycle.SendToAll(messages => messages.OnApplicationQuit, null);
			try {
				PlayerPrefs.Save();
			} catch (Exception exception) when (exception is System.IO.IOException || exception is UnauthorizedAccessException) {
				Debug.LogWarning("PlayerPrefs could not be saved on quit: " + exception.Message);
			}
		}

		internal static void ProcessLevelLoads() {
			while (sPendingLoads.Count > 0) {
				KeyValuePair<string, AsyncOperation> load = sPendingLoads[0];
				sPendingLoads.RemoveAt(0);
				foreach (Object obj in Object.sLiveObjects.ToArray()) {
					GameObject gameObject = obj as GameObject;
					if (!(gameObject is null) && !gameObject.mIsDestroyed && gameObject.transform.mParent is null
						&& !gameObject.mKeepOnLoad && !gameObject.mIsAssetRoot) {
						Lifecycle.DestroyNow(gameObject);
					}
				}
				loadedLevelName = load.Key;
				if (LevelLoaded != null) {
					try {
						LevelLoaded(load.Key);
					} catch (Exception exception) {
						Debug.LogException(exception);
					}
				}
				load.Value.Complete();
			}
		}

		internal static void Reset() {
			sPendingLoads.Clear();
			LevelLoaded = null;
			logMessageReceived = null;
			loadedLevelName = string.Empty;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			systemLanguage = SystemLanguage.English;
		}
	}
}
