using System;
using System.IO;
using System.Linq;
using peldador.Cloud;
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
	/// <summary>
	/// The game as the player starts it: Main on a Boot object, with the player's settings server
	/// and a save from an older version, then five seconds of frames.
	/// </summary>
	public sealed class StartedGame : IDisposable
	{
		public readonly string Folder;
		readonly SettingsServer mSettingsServer;

		public StartedGame() {
			Folder = TestScene.Fresh();
			mSettingsServer = peldador.Player.Program.StartSettingsServer();
			PersistenceBridge.Initialize("key", "vector", "salt");
			SaveManager.SetVersion(0.5f);
			PersistenceBridge.PersistenceManager.Save();
			peldador.Player.Prefabs.Register();
			Application.loadedLevelName = Scenes.Boot.ToString();
			new GameObject("Main").AddComponent<Main>();
			Engine.RunFrames(60 * 5, 1f / 60f);
		}

		/// <summary>
		/// What the save file holds, read by a new manager as a new process would.
		/// </summary>
		public BufferedPersistenceManager Saved() {
			PlayerPrefs.Folder = Path.Combine(Folder, "elsewhere");
			PlayerPrefs.Folder = Folder;
			return new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
		}

		public void Dispose() {
			mSettingsServer.Stop();
		}
	}

	// Main runs once a process (its pools and LoadingManager's one object are made once), so
	// these jobs are tried in the one started game.
	public class StartTests : IClassFixture<StartedGame>
	{
		readonly StartedGame mGame;

		public StartTests(StartedGame game) {
			mGame = game;
		}

		[Fact]
		public void MainStartsTheGameAndLoadsTheMapWithTheProgressSavedThenAPauseViewReturnsToIt() {
			Assert.True(CurrenciesDatabase.Instance.Exists);
			Assert.Equal(2, ChaptersDatabase.GetAllChapters().Length);
			Assert.NotNull(CurrencyManager.Instance.GetCurrency("Diamonds"));
			Assert.Equal(LevelStates.Available, LevelStateManager.GetLevelState(new LevelIdentification(0, 0, 0)).LevelState);
			Assert.Equal(LevelStates.Blocked, LevelStateManager.GetLevelState(new LevelIdentification(0, 0, 1)).LevelState);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
			Assert.Equal(Scenes.Splash.ToString(), LoadingManager.LastLoadedScene);

			// The loading saved the progress: a new manager reads it back from the file.
			Assert.Equal((int)LevelStates.Available, mGame.Saved().GetInt32("StateOfLevel0-0-0", -1));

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

		[Fact]
		public void APauseSavesWhatChangedAfterTheLastSceneLoad() {
			var diamonds = (MonetaryCurrencyType)CurrencyManager.Instance.GetCurrency("Diamonds");
			diamonds.AddValue(7f);
			Assert.NotEqual(diamonds.GetValue(), mGame.Saved().GetFloat("ActualValueOfCurrencyDiamonds", 0f));

			Engine.SendApplicationPause(true);
			Engine.SendApplicationPause(false);

			Assert.Equal(diamonds.GetValue(), mGame.Saved().GetFloat("ActualValueOfCurrencyDiamonds", 0f));
		}

		[Fact]
		public void TheStartFetchesTheSettingsFromThePlayersSettingsServer() {
			Assert.Equal("http://127.0.0.1:8917/tiny-empire/cloudTag", WWW.requests.First().url);
			Assert.Equal("the player's settings server", ExternalSettingsManager.Instance.SettingsObject["source"].GetAsString());
		}

		[Fact]
		public void TheStartBringsAnOlderSavedVersionToTheShippedOne() {
			Assert.Equal(BundleIdentifierDatabase.Instance.Entries.Version, mGame.Saved().GetFloat("Version", -1f));
		}
	}
}
