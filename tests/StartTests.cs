using System.IO;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Skins;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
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
	/// The game started through Main, as the player starts it. Main runs once a process (its pools
	/// and LoadingManager's one object are made once), so these tests share the started game.
	/// </summary>
	public class StartTests : IClassFixture<StartTests.StartedGame>
	{
		const float FRAME = 1f / 60f;

		public sealed class StartedGame
		{
			public readonly string Folder = TestScene.Fresh();
			public int Exceptions;

			public StartedGame() {
				Application.logMessageReceived += (condition, stackTrace, type) => Exceptions += type == LogType.Exception ? 1 : 0;
				peldador.Player.Prefabs.Register();
				Application.loadedLevelName = Scenes.Boot.ToString();
				new GameObject("Main").AddComponent<Main>();
				Engine.RunFrames(60 * 5, FRAME);
			}
		}

		readonly StartedGame mGame;

		public StartTests(StartedGame game) {
			mGame = game;
		}

		[Fact]
		public void MainStartsTheGameAndLoadsTheMapWithTheProgressSaved() {
			Assert.True(CurrenciesDatabase.Instance.Exists);
			Assert.Equal(2, ChaptersDatabase.GetAllChapters().Length);
			Assert.NotNull(CurrencyManager.Instance.GetCurrency("Diamonds"));
			Assert.Equal(LevelStates.Available, LevelStateManager.GetLevelState(new LevelIdentification(0, 0, 0)).LevelState);
			Assert.Equal(LevelStates.Blocked, LevelStateManager.GetLevelState(new LevelIdentification(0, 0, 1)).LevelState);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);

			// The loading saved the progress: a new manager reads it back from the file.
			var saved = new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
			Assert.Equal((int)LevelStates.Available, saved.GetInt32("StateOfLevel0-0-0", -1));
			Assert.Equal(0, mGame.Exceptions);
		}

		[Fact]
		public void APauseViewPausesThePhysicsAndItsMapButtonReturnsToTheMap() {
			var ball = new GameObject("Ball", typeof(Rigidbody));
			var group = ball.AddComponent<PausableBehaviourGroup>();
			GameObject pauseView = ViewLoader.Instance.LoadView(ViewsNames.PauseView);
			LayerManager.Instance.AddLayerOnTop(pauseView, true);
			Engine.RunFrames(30, FRAME);
			Assert.True(group.IsPaused);
			Assert.True(ball.GetComponent<Rigidbody>().isKinematic);

			TestPrefabs.Press(pauseView, TestPrefabs.Find(pauseView, "MapButton"));
			Engine.RunFrames(60 * 2, FRAME);
			Assert.Equal(Scenes.Map.ToString(), LoadingManager.LastLoadedScene);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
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
			diamonds.AddValue(150 - diamonds.GetValue());
			var physics = new GameObject("Ball", typeof(Rigidbody)).AddComponent<PausableBehaviourGroup>();
			// The map's GUI, added as MapView adds it.
			GameObject gui = ViewLoader.Instance.LoadView(ViewsNames.GuiMapView);
			LayerManager.Instance.AddLayerOnTop(gui, false, null, false, false);
			Engine.RunFrames(30, FRAME);

			for (int opening = 0; opening < 2; opening++) {
				TestPrefabs.Press(gui, TestPrefabs.Find(gui, "StoreButton"));
				Engine.RunFrames(60, FRAME);
				GameObject store = LayerManager.Instance.GetCurrentTopLayer();
				Assert.NotNull(store.GetComponent<StoreView>());
				Assert.True(physics.IsPaused);
				Assert.Equal(12, store.GetComponentsInChildren<HatCard>().Length);
				Assert.Equal(7, store.GetComponentsInChildren<CannonCard>(true).Length);
				if (opening == 0) {
					TestPrefabs.Press(store, TestPrefabs.Find(store, "BuyWithGems_HatCardCENTURIAN"));
					Engine.RunFrames(60, FRAME);
					GameObject popup = LayerManager.Instance.GetCurrentTopLayer();
					TestPrefabs.Press(popup, TestPrefabs.Find(popup, "Buttons1"));
					Engine.RunFrames(60, FRAME);
					Assert.Equal(50f, diamonds.GetValue());
					Assert.Equal("CENTURIAN", SkinCentral.GetActualHat());
				}
				TestPrefabs.Press(store, TestPrefabs.Find(store, "CloseButton"));
				Engine.RunFrames(60, FRAME);
				Assert.True(store == null);
				Assert.False(physics.IsPaused);
			}
			Assert.Equal(0, mGame.Exceptions);
		}
	}
}
