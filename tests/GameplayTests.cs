using System;
using System.Collections.Generic;
using System.Linq;
using peldador.Player;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.TrajectoryDelimiters;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using peldador.Utils.Persistence;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;
using Assert = Xunit.Assert;
using static peldador.Tests.LevelScene;

// Main, which StartTests runs, makes some objects once a process, among them LoadingManager's own
// object (made on the class's first use). A level uses that class too (GameplayView loads its
// textures through GameplayTextureLoader, which listens to LoadingManager): run before the start, it
// would make that object in its own scene, where the next Engine.Reset destroys it, and Main could
// not load a scene. So the start comes first, as in the player; the rest keeps xUnit's order.
[assembly: TestCollectionOrderer("peldador.Tests.GameStartFirst", "Peldador.Tests")]

namespace peldador.Tests
{
	public sealed class GameStartFirst : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections) {
			List<ITestCollection> ordered = new DefaultTestCollectionOrderer().OrderTestCollections(testCollections).ToList();
			return ordered.Where(IsTheStart).Concat(ordered.Where(collection => !IsTheStart(collection)));
		}

		static bool IsTheStart(ITestCollection collection) {
			return collection.DisplayName.EndsWith(typeof(StartTests).FullName, StringComparison.Ordinal);
		}
	}

	/// <summary>
	/// Level 0-0-0 played as LevelScene builds it (its scene, its Level asset, the HUD, the pause
	/// view and the result screen).
	/// </summary>
	public class GameplayTests
	{
		[Fact]
		public void ATouchAndReleaseFiresTheFirstAmmunitionOfTheQueueAndASlotIsSpent() {
			using (var level = new LevelScene()) {
				Assert.Equal(typeof(RockAmmunition), PoolAmmunitionGenerator.AmmunitionToGenerate);
				var shots = new List<int>();
				Ammunition fired = null;
				level.Controller.CannonShot += remaining => shots.Add(remaining);
				level.Cannon.OnFire += (cannon, velocity, ammunition) => fired = ammunition;

				level.Shoot(level.Soldier.transform.position);

				Assert.IsType<RockAmmunition>(fired);
				Assert.True(fired.gameObject.activeInHierarchy);
				Assert.Same(level.Root.transform.GetChild(0), fired.transform.parent);
				Assert.True(fired.GetComponent<Rigidbody>().velocity.y > 0f);
				Assert.Equal(new[] { 1 }, shots);
				// The queue moved on: the next shot is the bomb.
				Assert.Equal(typeof(BombAmmunition), PoolAmmunitionGenerator.AmmunitionToGenerate);
				Assert.False(level.AimListener.CanShoot);
			}
		}

		[Fact]
		public void AWallRightInFrontOfTheCannonsMouthCutsTheDrawnTrajectoryToItsFirstPoint() {
			using (var level = new LevelScene()) {
				// The wall's near face stands 0.01 past the mouth, so the first stretch of the aim hits it.
				Vector2 mouth = level.Cannon.BombExitPosition;
				var wall = new GameObject("Wall").AddComponent<BoxCollider>();
				wall.size = new Vector3(1f, 4f, 20f);
				wall.transform.position = new Vector3(mouth.x + 0.51f, 0f, 0f);

				Input.mousePosition = level.Camera.WorldToScreenPoint(level.Soldier.transform.position);
				Input.SetMouseButton(0, true);
				Engine.RunFrames(1, 0.02f);

				Assert.Equal(1, UnityEngine.Object.FindObjectOfType<LineRenderer>().positionCount);
			}
		}

		[Fact]
		public void AShotKillingTheLastEnemyWinsTheLevelWithItsStarsSavedAndTheNextLevelOpen() {
			using (var level = new LevelScene()) {
				level.Shoot(level.Soldier.transform.position);
				level.RunUntilTheEnd();

				Assert.Equal(CharacterState.Dead, level.Soldier.CurrentCharacterState);
				Assert.Equal(CharacterState.Alive, level.Villager.CurrentCharacterState);
				// No ally lost and a shot left: three stars.
				var end = Assert.Single(level.Ends);
				Assert.True(end.Item1);
				Assert.Equal(NumberOfStars.Three, end.Item2);
				Assert.Equal(NEXT_LEVEL, end.Item3);
				Assert.Equal(LevelControllerState.Ended, level.Controller.State);

				LevelStateContainer state = LevelStateManager.GetLevelState(LEVEL);
				Assert.Equal(LevelStates.Accomplished, state.LevelState);
				Assert.Equal(NumberOfStars.Three, state.NumberOfStars);
				Assert.Equal(LevelStates.Available, LevelStateManager.GetLevelState(NEXT_LEVEL).LevelState);
				// Saved as the next scene load saves it: a new manager reads it from the file.
				PersistenceBridge.PersistenceManager.Save();
				var saved = new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
				Assert.Equal((int)LevelStates.Accomplished, saved.GetInt32("StateOfLevel0-0-0", -1));
				Assert.Equal((int)NumberOfStars.Three, saved.GetInt32("NumberOfStarsInLevel0-0-0", -1));
				Assert.Equal((int)LevelStates.Available, saved.GetInt32("StateOfLevel0-0-1", -1));

				LevelEndedView result = ResultScreen();
				Assert.NotNull(result);
				Assert.True(result.HasWon);
				Assert.Equal(3, StarsShown(result));
			}
		}

		[Fact]
		public void KillingAVillagerLosesTheLevelAtOnce() {
			using (var level = new LevelScene()) {
				level.Shoot(level.Villager.transform.position);
				level.RunUntilTheEnd();

				Assert.Equal(CharacterState.Dead, level.Villager.CurrentCharacterState);
				Assert.Equal(CharacterState.Alive, level.Soldier.CurrentCharacterState);
				var end = Assert.Single(level.Ends);
				Assert.False(end.Item1);
				Assert.Null(end.Item2);
				Assert.Null(end.Item3);
				Assert.Equal(NumberOfStars.Zero, level.Controller.CurrentNumberOfStars);
				Assert.Equal(LevelStates.Available, LevelStateManager.GetLevelState(LEVEL).LevelState);
				Assert.Equal(LevelStates.Blocked, LevelStateManager.GetLevelState(NEXT_LEVEL).LevelState);
				Assert.False(level.AimListener.CanShoot);

				LevelEndedView result = ResultScreen();
				Assert.NotNull(result);
				Assert.False(result.HasWon);
				Assert.Equal(0, StarsShown(result));
			}
		}

		[Fact]
		public void PlayInThePauseViewResumesTheLevelAndTheNextShotEndsIt() {
			using (var level = new LevelScene()) {
				GameObject hud = level.Hud.gameObject;
				Touches.Press(hud, hud.transform.GetChild(0).Find("PauseButton").gameObject);
				Engine.RunFrames(30, 0.02f);
				GameObject pause = LayerManager.Instance.GetCurrentTopLayer();
				Assert.NotNull(pause.GetComponent<PauseView>());
				Assert.True(level.Root.GetComponent<PausableBehaviour>().IsPaused);

				Touches.Press(pause, pause.transform.GetChild(0).Find("PlayButton").gameObject);
				Engine.RunFrames(30, 0.02f);
				Assert.True(pause == null);
				Assert.False(level.Root.GetComponent<PausableBehaviour>().IsPaused);

				level.Shoot(level.Soldier.transform.position);
				level.RunUntilTheEnd();
				Assert.True(Assert.Single(level.Ends).Item1);
			}
		}

		#region Consumables

		/// <summary>
		/// Level 0-0-0 with both consumables available and the given diamonds.
		/// </summary>
		static LevelScene ConsumablesLevel(float diamonds) {
			var level = new LevelScene(() => {
				SaveManagerAdditions.SetConsumableAvailable(Consumables.Shield, true);
				SaveManagerAdditions.SetConsumableAvailable(Consumables.CompleteProjectileTrajectory, true);
			});
			Diamonds().AddValue(diamonds - Diamonds().GetValue());
			return level;
		}

		static MonetaryCurrencyType Diamonds() {
			return CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString());
		}

		/// <summary>
		/// A touch on the consumable's icon in the HUD.
		/// </summary>
		static ConsumableIcon Press(LevelScene level, Consumables consumable) {
			ConsumableIcon icon = level.Hud.GetComponentsInChildren<ConsumableIcon>(true).Single(candidate => candidate.ConsumableType == consumable);
			Touches.Press(level.Hud.gameObject, icon.gameObject);
			return icon;
		}

		[Fact]
		public void WithDiamondsEachConsumableIconChargesItsPriceAndDoesItsEffectOnceALevel() {
			using (var level = ConsumablesLevel(25f)) {
				ConsumableIcon shield = Press(level, Consumables.Shield);
				Assert.Equal(15f, Diamonds().GetValue());
				Assert.True(level.Soldier.GetComponent<Shielded>().IsUsingShield);
				Assert.True(level.Villager.GetComponent<Shielded>().IsUsingShield);
				Assert.True(shield.GetComponentInChildren<tk2dSpriteAnimator>().IsPlaying(ConsumableAnimations.Using.ToString()));

				Assert.IsType<BasicTrajectoryDelimiter>(level.AimListener.TrajectoryDelimiter);
				Press(level, Consumables.CompleteProjectileTrajectory);
				Assert.Equal(5f, Diamonds().GetValue());
				Assert.IsType<CompleteTrajectoryDelimiter>(level.AimListener.TrajectoryDelimiter);

				// Once a level: a second press charges nothing.
				Diamonds().AddValue(20f);
				Press(level, Consumables.Shield);
				Press(level, Consumables.CompleteProjectileTrajectory);
				Assert.Equal(25f, Diamonds().GetValue());
				Assert.NotNull(LayerManager.Instance.GetCurrentTopLayer().GetComponent<HudGameplayView>());
			}
		}

		[Fact]
		public void WithTooFewDiamondsAConsumableIconChargesNothingAndSaysNotEnoughGems() {
			using (var level = ConsumablesLevel(5f)) {
				Press(level, Consumables.Shield);
				Engine.RunFrames(30, 0.02f);
				Assert.Equal(5f, Diamonds().GetValue());
				Assert.False(level.Soldier.GetComponent<Shielded>().IsUsingShield);
				Assert.Equal("Not enough gems", LayerManager.Instance.GetCurrentTopLayer().GetComponent<PopupView>().Text);
			}
		}

		#endregion
	}
}
