/*
 * Drives level 0-0-0 through the player's inputs and checks the outcome: losing and pressing the
 * result screen's retry or map button, the pause view's map button, a hidden HUD cheat, a dropped
 * diamond chest and an interstitial after its cooldown. Each case builds a LevelScene, or
 * registries of its own for the interstitial, so process-wide state is set aside and put back when
 * the using block ends. Cases that load a scene first make a live LoadingManager, since the one
 * made at the start is gone after Engine.Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using peldador.Player;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;
using peldador.Ads;
using peldador.MedievalToyWars.Effects;
using peldador.NewToyWars.Loading;
using static peldador.Tests.LevelScene;

namespace peldador.Tests
{
	/// <summary>
	/// Jobs played from level 0-0-0 as LevelScene builds it (with LoadingManager's object set
	/// aside): the result screen's retry and map buttons, the HUD's cheats, the diamond
	/// chests, and the interstitials.
	/// </summary>
	public class LevelFeatureTests
	{
		#region Helpers of these jobs

		/// <summary>
		/// One frame at 60 frames per second; RunFrames(60, FRAME) plays one second of game time.
		/// </summary>
		const float FRAME = 1f / 60f;
		/// <summary>
		/// Reaches private and static fields, such as the singleton and cooldown fields set below
		/// by reflection.
		/// </summary>
		const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// A live LoadingManager object in this test's scene, set going as Main sets it.
		/// </summary>
		static void LiveLoadingManager() {
			var loadingManager = new GameObject("LoadingManager").AddComponent<LoadingManager>();
			// Kept across scene loads, so the manager outlives the level it unloads and finishes
			// the load.
			Object.DontDestroyOnLoad(loadingManager.gameObject);
			// Written into the private singleton field, so the game's static calls reach this
			// object rather than the dead one set aside.
			typeof(LoadingManager).GetField("_sInstance", ANY).SetValue(null, loadingManager);
			// One second of forced loading time, which is why callers run at least three seconds
			// after a press.
			LoadingManager.Initialize(LoadingView.Create, 1f);
		}

		/// <summary>
		/// Loses level 0-0-0 (a shot on the villager) and presses a button of the result screen.
		/// </summary>
		static void LoseAndPress(LevelScene level, string button) {
			// Must come before the press, or the result screen's buttons find no live loader.
			LiveLoadingManager();
			// Aiming at the ally loses the level.
			level.Shoot(level.Villager.transform.position);
			level.RunUntilTheEnd();
			// One second for the result screen's layer to come up on top.
			Engine.RunFrames(60, FRAME);
			LevelEndedView result = ResultScreen();
			Assert.NotNull(result);
			Touches.Press(result.gameObject, Touches.Find(result.gameObject, button));
			// Three seconds cover the one-second forced load and the scene change.
			Engine.RunFrames(60 * 3, FRAME);
		}

		#endregion

		#region Retry and return to the map

		[Fact]
		public void TheResultScreensRetryReloadsTheLevelCountingARetryAndItsMapButtonLoadsTheMap() {
			// Both cases expect this name in LastLoadedScene, which holds the scene current when
			// the load began.
			string levelScene = LevelNameProcessor.GetSceneNameOfLevel(LEVEL);
			// The consumable advertising counter is left out: the start (ConsumableAdvertisingManager)
			// gives it an evaluator that counts only once every consumable is unlocked.
			string[] counters = {
				RetryCounters.LevelCountersAliases.RETRIES_TO_SHOW_TUTORIAL_COUNTER, RetryCounters.LevelCountersAliases.SHIELD_COUNTER,
				RetryCounters.LevelCountersAliases.COMPLETE_PROJECTILE_TRAJECTORY_COUNTER,
				RetryCounters.LevelCountersAliases.INTERSTITIAL_COUNTER, RetryCounters.LevelCountersAliases.SKIP_COUNTER };
			// The LoadingManager is set aside because LoseAndPress makes its own live one.
			using (var level = new LevelScene(setAsideLoadingManager: true)) {
				// The counters are the process's: from zero, one retry counts one, whatever level
				// was counted before.
				RetryCounters.LevelRetryCounter.ClearAllCounters();

				LoseAndPress(level, "RetryButton");

				// A retry loads the same level scene again.
				Assert.Equal(levelScene, Application.loadedLevelName);
				Assert.Equal(levelScene, LoadingManager.LastLoadedScene);
				// Unity's overloaded equality makes a destroyed object equal null, so this shows
				// the built level was unloaded.
				Assert.True(level.Root == null);
				// Every listed counter goes from zero to one with a single retry.
				Assert.All(counters, counter => Assert.Equal(1, RetryCounters.LevelRetryCounter.GetCounter(counter)));
			}
			using (var level = new LevelScene(setAsideLoadingManager: true)) {
				// Cleared again, so counts left by the first case cannot hide a wrong zero.
				RetryCounters.LevelRetryCounter.ClearAllCounters();

				LoseAndPress(level, "MapButton");

				Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
				Assert.Equal(levelScene, LoadingManager.LastLoadedScene);
				Assert.True(level.Root == null);
				// Going to the map is no retry.
				Assert.All(counters, counter => Assert.Equal(0, RetryCounters.LevelRetryCounter.GetCounter(counter)));
			}
		}

		[Fact]
		public void ThePauseViewsMapButtonLoadsTheMapWithTheMusicBackToItsVolume() {
			using (var level = new LevelScene(setAsideLoadingManager: true)) {
				LiveLoadingManager();
				// Sets the music to FeatureTests' starting volume, which the pause then lowers.
				FeatureTests.Sound();
				Touches.Press(level.Hud.gameObject, Touches.Find(level.Hud.gameObject, "PauseButton"));
				// Two and a half seconds for the pause layer's entry.
				Engine.RunFrames(150, FRAME);
				GameObject pause = LayerManager.Instance.GetCurrentTopLayer();
				Assert.NotNull(pause.GetComponent<PauseView>());
				// While paused, the music plays at 0.1.
				Assert.Equal(0.1f, SoundManager.GetVolumeMusic());

				Touches.Press(pause, Touches.Find(pause, "MapButton"));
				Engine.RunFrames(60 * 4, FRAME);

				Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
				// Leaving through the map restores the volume set before the pause.
				Assert.Equal(FeatureTests.STARTING_VOLUME, SoundManager.GetVolumeMusic());
			}
		}

		#endregion

		#region Cheats

		[Fact]
		public void TheHiddenKillAllEnemiesButtonOfTheHudWinsTheLevel() {
			using (var level = new LevelScene(setAsideLoadingManager: true)) {
				GameObject hud = level.Hud.gameObject;
				GameObject cheat = Touches.Find(hud, "KillAllEnemiesButton");
				// All four cheat buttons start hidden in this build.
				Assert.False(cheat.activeSelf);
				Assert.False(Touches.Find(hud, "KillAllAlliesButton").activeSelf);
				Assert.False(Touches.Find(hud, "KillGnomesButton").activeSelf);
				Assert.False(Touches.Find(hud, "ShowInterstitialButton").activeSelf);

				// Shown, as a debug build would.
				cheat.SetActive(true);
				Touches.Press(hud, cheat);
				level.RunUntilTheEnd();

				// Only the enemy dies; the ally is untouched.
				Assert.Equal(CharacterState.Dead, level.Soldier.CurrentCharacterState);
				Assert.Equal(CharacterState.Alive, level.Villager.CurrentCharacterState);
				// The level ends exactly once, and the first item of the end tuple marks a win.
				var end = Assert.Single(level.Ends);
				Assert.True(end.Item1);
				// The win is saved as Accomplished, and the result screen shows it.
				Assert.Equal(LevelStates.Accomplished, LevelStateManager.GetLevelState(LEVEL).LevelState);
				Assert.True(ResultScreen().HasWon);
			}
		}

		#endregion

		#region Diamond chests

		[Fact]
		public void AnEnemysDroppedDiamondChestTappedPaysItsDiamondsIntoTheCounter() {
			const float DROP = 5f;
			// The drop's cooldown is the process's; its end was scheduled in another test's scene.
			typeof(RandomDiamondDrop).GetField("sIsInCooldown", ANY).SetValue(null, false);
			// The true argument also sets the LoadingManager aside.
			using (var level = new LevelScene(null,
				// A second enemy keeps the level running after the first one falls.
				slice => LevelScene.Character<Soldier>(slice, "Soldier2", new Vector3(1.5f, -0.5f, 0f), ENEMY), true)) {
				var drop = level.Soldier.gameObject.AddComponent<RandomDiamondDrop>();
				// A chance of 1 makes the drop certain.
				drop.Chance = 1f;
				drop.DropQuantity = DROP;
				var diamonds = CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString());
				float before = diamonds.GetValue();
				// Read before the shot, so the checks below compare amounts added rather than
				// totals.
				int fromEnemies = SaveManagerAdditions.GetTotalDiamondsEarnedFromEnemies();

				level.Shoot(level.Soldier.transform.position);
				// Stops as soon as the soldier dies, and after 150 frames of 0.02 s (three
				// seconds) at most.
				for (int frame = 0; frame < 150 && level.Soldier.CurrentCharacterState != CharacterState.Dead; frame++) {
					Engine.RunFrame(0.02f);
				}
				// The chest falls and lands.
				Engine.RunFrames(150, 0.02f);
				Assert.Equal(CharacterState.Dead, level.Soldier.CurrentCharacterState);
				// Soldier2 is still alive, so the level keeps running and the chest can still be
				// tapped.
				Assert.Equal(LevelControllerState.Running, level.Controller.State);
				DiamondBox box = Object.FindObjectOfType<DiamondBox>();
				Assert.NotNull(box);
				// The chest hangs under the dynamic layer's one layer object, not under the dead
				// soldier.
				Assert.Same(GameplayView.DynamicLayer.UniqueLayer.transform, box.transform.parent);
				// Dropping alone pays nothing; only the tap pays.
				Assert.Equal(before, diamonds.GetValue());

				Touches.Press(GameplayView.DynamicLayer.gameObject, box.gameObject);

				Assert.Equal(before + DROP, diamonds.GetValue());
				// The save keeps an integer total, so 5f adds 5.
				Assert.Equal(fromEnemies + (int)DROP, SaveManagerAdditions.GetTotalDiamondsEarnedFromEnemies());
				CurrencyCounter counter = level.Hud.DiamondsCurrencyCounter;
				// While the diamonds fly, the HUD counter does not follow the currency on its own.
				Assert.False(counter.UpdateAutomatically);
				// The diamonds fly to the counter, then the chest goes.
				Engine.RunFrames(60 * 4, FRAME);
				// Four seconds later the flight is over, the counter follows again and the chest
				// is inactive, with no second payment.
				Assert.True(counter.UpdateAutomatically);
				Assert.False(box.gameObject.activeInHierarchy);
				Assert.Equal(before + DROP, diamonds.GetValue());
			}
		}

		#endregion

		#region Interstitials

		[Fact]
		public void AnInterstitialIsShownOnlyAfterTheMediatorsCooldown() {
			// No LevelScene here: the scene and registries are built by hand, and the true
			// argument sets the LoadingManager aside.
			TestScene.Fresh();
			using (new ProcessRegistries(true)) {
				PersistenceBridge.Initialize("key", "vector", "salt");
				TestScene.Layers();
				Prefabs.Register();
				EconomyTests.Ads();
				var results = new List<InterstitialResult>();
				InterstitialResultHandler record = (result, provider) => results.Add(result);

				// The mediator starts in cooldown, so a show attempt fails at once.
				Assert.Equal(InterstitialVerificationResult.InCooldown, AdsManager.IsInterstitialAndInternetAvailable());
				Assert.False(AdsManager.TryShowInterstitial(InterstitialScenario.Map, record));
				// The mediator's cooldown is 120 s of game time.
				Engine.RunFrames(3 * 121, 1f / 3f);
				Assert.Equal(InterstitialVerificationResult.CanShow, AdsManager.IsInterstitialAndInternetAvailable());

				Assert.True(AdsManager.TryShowInterstitial(InterstitialScenario.Map, record));
				Assert.True(AdsMediator.Instance.IsShowingInterstitial);
				// While the ad shows, a mini loading view is the top layer.
				Assert.NotNull(LayerManager.Instance.GetCurrentTopLayer().GetComponent<MiniLoadingView>());
				// Frames for the ad's length plus half a second at 60 fps, rounded to whole
				// frames.
				Engine.RunFrames((int)Math.Round((AdNetworkProvider.INTERSTITIAL_SECONDS + 0.5f) / FRAME), FRAME);

				// The handler is called once, with a successful result.
				Assert.True(Assert.Single(results).Success);
				Assert.False(AdsMediator.Instance.IsShowingInterstitial);
				// The loading layer is removed when the ad ends.
				Assert.Null(LayerManager.Instance.GetCurrentTopLayer());
				// A new cooldown starts.
				Assert.Equal(InterstitialVerificationResult.InCooldown, AdsManager.IsInterstitialAndInternetAvailable());
			}
		}

		#endregion
	}
}
