using System;
using System.IO;
using peldador.MedievalToyWars;
using UnityEngine;

namespace peldador.Player
{
	/// <summary>
	/// Does the Unity player's part: opens the Boot scene (a GameObject "Main" with Main, as the
	/// scene holds it) and runs frames at 60 a second until the game quits or the frame limit
	/// passes, with the settings server the game asks at its start. Usage: peldador-player
	/// [frames] [save folder]. It exits with 1 if the game threw.
	/// </summary>
	public static class Program
	{
		const int DEFAULT_FRAMES = 3600;
		// The port of the settings server that GameConstants.CLOUD_HOST names.
		const int SETTINGS_PORT = 8917;

		/// <summary>
		/// The game's settings server, as this machine's stand-in: it serves Settings/ beside the
		/// program (Settings/{game id}/cloudTag.json).
		/// </summary>
		public static SettingsServer StartSettingsServer() {
			var server = new SettingsServer(Path.Combine(AppContext.BaseDirectory, "Settings"), SETTINGS_PORT);
			server.Start();
			return server;
		}

		public static int Main(string[] args) {
			int frames = args.Length > 0 ? int.Parse(args[0]) : DEFAULT_FRAMES;
			PlayerPrefs.Folder = args.Length > 1 ? args[1] : Path.Combine(Environment.CurrentDirectory, "save");
			Resources.RootFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

			int exceptions = 0;
			Application.logMessageReceived += (condition, stackTrace, type) => exceptions += type == LogType.Exception ? 1 : 0;

			Prefabs.Register();
			Application.loadedLevelName = Scenes.Boot.ToString();
			using SettingsServer settingsServer = StartSettingsServer();
			new GameObject(typeof(Main).Name).AddComponent<Main>();
			int framesRun = Engine.RunFrames(frames, 1f / 60f);

			Debug.Log(string.Format("Ran {0} frames ({1:0.0} s); scene {2}{3}; {4} exception(s).", framesRun, Time.time, Application.loadedLevelName, Engine.QuitRequested ? "; the game quit" : string.Empty, exceptions));
			return exceptions == 0 ? 0 : 1;
		}
	}
}
