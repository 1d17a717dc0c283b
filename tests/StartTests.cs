using System.IO;
using peldador.MedievalToyWars;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using peldador.Utils.Persistence;
using UnityEngine;
using Xunit;

namespace peldador.Tests
{
	public class StartTests
	{
		// Main runs once a process (its pools and LoadingManager's one object are made once), so
		// the pause view is tried in the same started game.
		[Fact]
		public void MainStartsTheGameAndLoadsTheMapWithTheProgressSavedThenAPauseViewReturnsToIt() {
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
			PlayerPrefs.Folder = Path.Combine(folder, "elsewhere");
			PlayerPrefs.Folder = folder;
			var saved = new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
			Assert.Equal((int)LevelStates.Available, saved.GetInt32("StateOfLevel0-0-0", -1));

			// The pause view pauses physics while it stands; its map button loads the Map again.
			var ball = new GameObject("Ball", typeof(Rigidbody));
			var group = ball.AddComponent<PausableBehaviourGroup>();
			TestPrefabs.PauseView();
			GameObject pauseView = ViewLoader.Instance.LoadView(ViewsNames.PauseView);
			LayerManager.Instance.AddLayerOnTop(pauseView, true);
			Engine.RunFrames(30, 1f / 60f);
			Assert.True(group.IsPaused);
			Assert.True(ball.GetComponent<Rigidbody>().isKinematic);

			TestPrefabs.Press(pauseView, pauseView.transform.GetChild(0).Find("MapButton").gameObject);
			Engine.RunFrames(60 * 2, 1f / 60f);
			Assert.Equal(Scenes.Map.ToString(), LoadingManager.LastLoadedScene);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
			Assert.True(pauseView == null);
			// The view's pause was given back with it: one more pause and resume leaves physics running.
			var newGroup = new GameObject("Ball", typeof(Rigidbody)).AddComponent<PausableBehaviourGroup>();
			PhysicsPauseManager.Instance.Pause();
			Assert.True(newGroup.IsPaused);
			PhysicsPauseManager.Instance.Resume();
			Assert.False(newGroup.IsPaused);
		}
	}
}
