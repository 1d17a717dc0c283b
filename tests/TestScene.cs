using System;
using System.IO;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Databases;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;
using Xunit;

// The game keeps its state in static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace peldador.Tests
{
	/// <summary>
	/// Starts each test on an empty scene, with PlayerPrefs in a temporary folder and Resources
	/// beside the built game.
	/// </summary>
	public static class TestScene
	{
		public static string Fresh() {
			Engine.Reset();
			string folder = Path.Combine(Path.GetTempPath(), "peldador-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			PlayerPrefs.Folder = folder;
			Resources.RootFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
			return folder;
		}

		/// <summary>
		/// The layer system as Main sets it going: LayerManager on the game's screen, and the
		/// schedulers the layers' transitions run on.
		/// </summary>
		public static void Layers() {
			LayerManager.Initialize(1136, 640, 1f);
			GameTimeScheduler.Create();
			NextFrameScheduler.Create();
		}

		/// <summary>
		/// What Main sets going for the shop, the store and the popups, on a fresh save: the
		/// currencies, the shop items, the hats (and the cannons, when asked), the chapters, the
		/// texts and the layers. The databases are loaded again: a reset destroys the loaded assets.
		/// </summary>
		public static void Shop(bool cannons = false) {
			PersistenceBridge.Initialize("key", "vector", "salt");
			CurrenciesDatabase.Initialize();
			CurrenciesDatabase.Instance.Load();
			ShopItemsDatabase.Initialize();
			ShopItemsDatabase.Instance.Load();
			HatsDatabase.Initialize();
			if (cannons) {
				CannonsDatabase.Initialize();
			}
			ChaptersDatabase.LoadAll();
			CurrencyManager.Initialize();
			LocalizationManager.Initialize();
			Layers();
		}

		/// <summary>
		/// An open popup holds a physics pause (and maybe the music's volume lock) until it is
		/// removed, and both are shared by the whole process: the layers left open are closed, as
		/// the player would.
		/// </summary>
		public static void CloseLayers() {
			const float FRAME = 1f / 60f;
			Engine.RunFrames(60, FRAME);
			for (int i = 0; i < 5 && LayerManager.Instance.GetCurrentTopLayer() != null; i++) {
				LayerManager.Instance.RemoveLayer(LayerManager.Instance.GetCurrentTopLayer(), false, true);
				Engine.RunFrames(60, FRAME);
			}
		}

		/// <summary>
		/// What the action writes to the console (the game's logs and the stand-ins' reports).
		/// </summary>
		public static string Capture(Action action) {
			var output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try {
				action();
			} finally {
				Console.SetOut(console);
			}
			return output.ToString();
		}
	}
}
