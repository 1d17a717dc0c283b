using peldador.MedievalToyWars;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.Utils.Persistence;
using UnityEngine;
using Xunit;

namespace peldador.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainStartsTheGameAndLoadsTheMapWithTheProgressSaved() {
			string folder = TestScene.Fresh();
			peldador.Player.Prefabs.Register();
			Application.loadedLevelName = Scenes.Boot.ToString();

			new GameObject("Main").AddComponent<Main>();

			Assert.True(CurrenciesDatabase.Instance.Exists);
			Assert.Equal(2, ChaptersDatabase.GetAllChapters().Length);
			Assert.NotNull(CurrencyManager.Instance.GetCurrency("Diamonds"));
			Assert.Equal(LevelStates.Available, LevelStateManager.GetLevelState(new LevelIdentification(0, 0, 0)).LevelState);
			Assert.Equal(LevelStates.Blocked, LevelStateManager.GetLevelState(new LevelIdentification(0, 0, 1)).LevelState);

			Engine.RunFrames(60 * 5, 1f / 60f);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
			Assert.Equal(Scenes.Splash.ToString(), LoadingManager.LastLoadedScene);

			// The loading saved the progress: a new manager reads it back from the file.
			PlayerPrefs.Folder = TestScene.Fresh();
			PlayerPrefs.Folder = folder;
			var saved = new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
			Assert.Equal((int)LevelStates.Available, saved.GetInt32("StateOfLevel0-0-0", -1));
		}
	}
}
