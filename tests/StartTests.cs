/*
 * Starts the game once, as a player would, and checks what that start leaves behind. StartedGame
 * makes a fresh test scene, starts the settings server, writes a save stamped with version 0.5,
 * adds Main and runs frames. StartTests receives that one instance as an xUnit class fixture, so
 * all its tests share the started game, its exception count and its save folder. Saved() reads the
 * file through a new manager, so a test can compare in-memory values with what was actually
 * written.
 */
using System;
using System.IO;
using System.Linq;
using peldador.Cloud;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Skins;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.Player;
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
		public int Exceptions;
		readonly SettingsServer mSettingsServer;

		public StartedGame() {
			Folder = TestScene.Fresh();
			// Counts only LogType.Exception messages, for the fixture's whole life, so each test's
			// final zero check covers everything logged since the start.
			Application.logMessageReceived += (condition, stackTrace, type) => Exceptions += type == LogType.Exception ? 1 : 0;
			mSettingsServer = peldador.Player.Program.StartSettingsServer();
			// The save version is written after persistence is set up and before Main runs, so
			// Main finds an older 0.5 save on disk.
			PersistenceBridge.Initialize("key", "vector", "salt");
			SaveManager.SetVersion(0.5f);
			PersistenceBridge.PersistenceManager.Save();
			Prefabs.Register();
			// Main is added only after the loaded level name reads Boot.
			Application.loadedLevelName = Scenes.Boot.ToString();
			new GameObject("Main").AddComponent<Main>();
			// 300 frames of 1/60 s give the five seconds of play that the start needs.
			Engine.RunFrames(60 * 5, 1f / 60f);
		}

		/// <summary>
		/// What the save file holds, read by a new manager as a new process would.
		/// </summary>
		public BufferedPersistenceManager Saved() {
			PlayerPrefs.Folder = Path.Combine(Folder, "elsewhere");
			PlayerPrefs.Folder = Folder;
			// Each call makes a new manager, so it reads the file as it stands at that moment
			// rather than any in-memory buffer.
			return new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
		}

		public void Dispose() {
			// xUnit disposes a class fixture once, after every test of the class has run, so the
			// server stays up for all of them.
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
			// A fresh save has the first level available and the next one blocked.
			Assert.Equal(LevelStates.Available, LevelStateManager.GetLevelState(new LevelIdentification(0, 0, 0)).LevelState);
			Assert.Equal(LevelStates.Blocked, LevelStateManager.GetLevelState(new LevelIdentification(0, 0, 1)).LevelState);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
			Assert.Equal(Scenes.Splash.ToString(), LoadingManager.LastLoadedScene);

			// The loading saved the progress: a new manager reads it back from the file.
			Assert.Equal((int)LevelStates.Available, mGame.Saved().GetInt32("StateOfLevel0-0-0", -1));

			// The pause view pauses physics while it stands; its map button loads the Map again.
			var ball = new GameObject("Ball", typeof(Rigidbody));
			var group = ball.AddComponent<PausableBehaviourGroup>();
			GameObject pauseView = ViewLoader.Instance.LoadView(ViewsNames.PauseView);
			// The view is added with the pause flag set, which makes the group paused and its
			// Rigidbody kinematic.
			LayerManager.Instance.AddLayerOnTop(pauseView, true);
			Engine.RunFrames(30, 1f / 60f);
			Assert.True(group.IsPaused);
			Assert.True(ball.GetComponent<Rigidbody>().isKinematic);

			Touches.Press(pauseView, Touches.Find(pauseView, "MapButton"));
			Engine.RunFrames(60 * 2, 1f / 60f);
			Assert.Equal(Scenes.Map.ToString(), LoadingManager.LastLoadedScene);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
			// Unity's overloaded == makes a destroyed object compare equal to null.
			Assert.True(pauseView == null);
			// The view's pause was given back with it: one more pause and resume leaves physics running.
			var newGroup = new GameObject("Ball", typeof(Rigidbody)).AddComponent<PausableBehaviourGroup>();
			PhysicsPauseManager.Instance.Pause();
			Assert.True(newGroup.IsPaused);
			PhysicsPauseManager.Instance.Resume();
			Assert.False(newGroup.IsPaused);
			Assert.Equal(0, mGame.Exceptions);
		}

		[Fact]
		public void TheMapsStoreButtonOpensTheStoreWhereAHatIsBoughtWithDiamondsAndTheStoreOpensAgain() {
			var diamonds = CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString());
			// Sets the balance to exactly 150 whatever earlier tests left. For example, 157 after
			// the pause test gives AddValue(-7). The hat then costs 100, leaving the 50 checked
			// below.
			diamonds.AddValue(150 - diamonds.GetValue());
			var physics = new GameObject("Ball", typeof(Rigidbody)).AddComponent<PausableBehaviourGroup>();
			// The map's GUI, added as MapView adds it.
			GameObject gui = ViewLoader.Instance.LoadView(ViewsNames.GuiMapView);
			LayerManager.Instance.AddLayerOnTop(gui, false, null, false, false);
			Engine.RunFrames(30, 1f / 60f);

			// Only the first opening buys. The second checks that the store reopens with the same
			// cards and that closing it still unpauses physics.
			for (int opening = 0; opening < 2; opening++) {
				Touches.Press(gui, Touches.Find(gui, "StoreButton"));
				Engine.RunFrames(60, 1f / 60f);
				GameObject store = LayerManager.Instance.GetCurrentTopLayer();
				Assert.NotNull(store.GetComponent<StoreView>());
				Assert.True(physics.IsPaused);
				Assert.Equal(12, store.GetComponentsInChildren<HatCard>().Length);
				// The true argument also counts inactive cannon cards.
				Assert.Equal(7, store.GetComponentsInChildren<CannonCard>(true).Length);
				if (opening == 0) {
					Touches.Press(store, Touches.Find(store, "BuyWithGems_HatCardCENTURIAN"));
					Engine.RunFrames(60, 1f / 60f);
					GameObject popup = LayerManager.Instance.GetCurrentTopLayer();
					Touches.Press(popup, Touches.Find(popup, "Buttons1"));
					Engine.RunFrames(60, 1f / 60f);
					Assert.Equal(50f, diamonds.GetValue());
					Assert.Equal("CENTURIAN", SkinCentral.GetActualHat());
					// Once owned, the hat can no longer be bought with diamonds.
					Assert.False(ShoppingManager.CanBuy("CENTURIAN_Hat", TypeOfCurrencies.Diamonds.ToString()));
				}
				Touches.Press(store, Touches.Find(store, "CloseButton"));
				Engine.RunFrames(60, 1f / 60f);
				Assert.True(store == null);
				Assert.False(physics.IsPaused);
			}
			Assert.Equal(0, mGame.Exceptions);
		}

		[Fact]
		public void APauseSavesWhatChangedAfterTheLastSceneLoad() {
			var diamonds = (MonetaryCurrencyType)CurrencyManager.Instance.GetCurrency("Diamonds");
			diamonds.AddValue(7f);
			// The 7 added diamonds are only in memory, so the file still holds the old balance.
			Assert.NotEqual(diamonds.GetValue(), mGame.Saved().GetFloat("ActualValueOfCurrencyDiamonds", 0f));

			// A pause followed by a resume is the event that makes the game write its changes to
			// the file.
			Engine.SendApplicationPause(true);
			Engine.SendApplicationPause(false);

			Assert.Equal(diamonds.GetValue(), mGame.Saved().GetFloat("ActualValueOfCurrencyDiamonds", 0f));
		}

		[Fact]
		public void TheStartFetchesTheSettingsFromThePlayersSettingsServer() {
			// The first request recorded by WWW went to the local settings server's cloudTag path,
			// and its answer supplies the source setting.
			Assert.Equal("http://127.0.0.1:8917/peldador/cloudTag", WWW.requests.First().url);
			Assert.Equal("the player's settings server", ExternalSettingsManager.Instance.SettingsObject["source"].GetAsString());
		}

		[Fact]
		public void TheStartBringsAnOlderSavedVersionToTheShippedOne() {
			// The file now holds the shipped version, not the 0.5 the fixture wrote.
			Assert.Equal(BundleIdentifierDatabase.Instance.Entries.Version, mGame.Saved().GetFloat("Version", -1f));
		}
	}
}
