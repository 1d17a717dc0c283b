using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Databases;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.TextureLoader;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Persistence;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;using peldador.Ads;
using peldador.MedievalToyWars.Effects;
using peldador.NewToyWars.Loading;

namespace peldador.Tests
{
	/// <summary>
	/// Jobs played from level 0-0-0 as GameplayTests builds it (its scene, prefabs and registries
	/// copied here): the result screen's retry and map buttons, the HUD's cheats, the diamond
	/// chests, and the interstitials.
	/// </summary>
	public class LevelFeatureTests
	{
		static readonly LevelIdentification LEVEL = new LevelIdentification(0, 0, 0);

		// The level camera sits at the origin with the game's orthographic size 1.
		static readonly Vector3 CANNON = new Vector3(-0.2f, -0.7f, 0f);
		static readonly Vector3 SOLDIER = new Vector3(0.9f, 0.3f, 0f);
		static readonly Vector3 VILLAGER = new Vector3(-1.1f, 0.3f, 0f);

		const int ENEMY = 0;
		const int ALLY = 1;


		/// <summary>
		/// The game's start fills some registries once a process (PoolManager's pools, the texture
		/// loader's managers, the ammunition generator's demo pools, the databases' instances), and
		/// Engine.Reset does not reach them: a pool made in another test hands out that test's
		/// destroyed copies, a second registration throws, a database keeps the asset it read first
		/// (destroyed since). Each test sets them aside, fills fresh ones for its own scene, and puts
		/// the others back when it ends, so a later start (StartTests runs Main) finds them as it
		/// would in a new process.
		/// </summary>
		sealed class ProcessRegistries : IDisposable
		{
			const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			static readonly Type[] DATABASES = {
				typeof(CurrenciesDatabase), typeof(FactionsDatabase), typeof(LevelsToStartDatabase), typeof(MapElementsDatabase),
				typeof(ShopItemsDatabase), typeof(MusicsDatabase), typeof(BundleIdentifierDatabase), typeof(HatsDatabase), typeof(CannonsDatabase)
			};
			readonly List<Tuple<FieldInfo, object, object>> mSetAside = new List<Tuple<FieldInfo, object, object>>();

			public ProcessRegistries() {
				SetAside(typeof(PoolManager), "mPools", PoolManager.Instance, true);
				SetAside(typeof(TextureLoaderManager), "sTextureManagers", null, true);
				SetAside(typeof(PoolAmmunitionGenerator), "mCreatedDemoPools", PoolAmmunitionGenerator.Instance, true);
				foreach (Type database in DATABASES) {
					SetAside(database, "_sInstance", null, false);
				}
				// LoadingManager's one object, made at the start, dies with the first Engine.Reset
				// after it (as MapTests puts a live one back).
				SetAside(typeof(LoadingManager), "_sInstance", null, false);
			}

			/// <summary>
			/// The field is left empty (a new collection, or null) until Dispose.
			/// </summary>
			void SetAside(Type type, string name, object owner, bool collection) {
				FieldInfo field = type.GetField(name, ANY);
				mSetAside.Add(Tuple.Create(field, owner, field.GetValue(owner)));
				field.SetValue(owner, collection ? Activator.CreateInstance(field.FieldType) : null);
			}

			public void Dispose() {
				foreach (var setAside in mSetAside) {
					setAside.Item1.SetValue(setAside.Item2, setAside.Item3);
				}
			}
		}

		/// <summary>
		/// A consumable's good as the shop package holds it; it counts the times its effect ran.

		/// <summary>
		/// The started game (what Main's Awake sets going that a level uses), the prefabs the level
		/// loads, and the level scene.
		/// </summary>
		sealed class LevelScene : IDisposable
		{
			readonly ProcessRegistries mRegistries;

			public GameObject Root;
			public Camera Camera;
			public BallisticLevelController Controller;
			public AimListener AimListener;
			public Cannon Cannon;
			public Soldier Soldier;
			public Villager Villager;
			public readonly List<Tuple<bool, NumberOfStars?, LevelIdentification>> Ends = new List<Tuple<bool, NumberOfStars?, LevelIdentification>>();

			public LevelScene(Action beforeTheLevelLoads = null, Action<GameObject> beforeTheLevelStarts = null) {
				TestScene.Fresh();
				mRegistries = new ProcessRegistries();
				try {
					StartTheGame();
					RegisterPrefabs();
					if (beforeTheLevelLoads != null) {
						beforeTheLevelLoads();
					}
					Application.loadedLevelName = LevelNameProcessor.GetSceneNameOfLevel(LEVEL);
					BuildTheLevel(beforeTheLevelStarts);
					// Start: the HUD and the dynamic layer are added and the HUD's entry ends.
					Engine.RunFrames(10, 0.02f);
				} catch {
					mRegistries.Dispose();
					throw;
				}
			}

			static void StartTheGame() {
				PersistenceBridge.Initialize("key", "vector", "salt");
				DatabasesInitializer.InitializeAllDatabases();
				ChaptersDatabase.LoadAll();
				GameplayTextureLoader.RegisterAllTextureCollections();
				CurrencyManager.Initialize();
				LevelsToStartDatabase.Instance.StartAll();
				LevelStateManager.Notifier = new DefaultLevelStateNotifier();
				LocalizationManager.Initialize();
				LayerManager.Initialize(1136, 640, 1f);
				GameTimeScheduler.Create();
				NextFrameScheduler.Create();
				// As ExplosionEffectGenerator.Initialize makes them, in this test's registries.
				peldador.Player.Prefabs.Register();
				foreach (ExplosionTypes explosionType in Enum.GetValues(typeof(ExplosionTypes))) {
					PoolManager.Instance.CreatePool(Folders.Prefabs + "/" + SpecialFolders.Explosions + "/" + explosionType, 5);
				}
				AmmunitionFactory.AmmunitionGenerator = PoolAmmunitionGenerator.Instance;
			}

			static void RegisterPrefabs() {
				AmmunitionPrefab<RockAmmunition>();
				AmmunitionPrefab<BombAmmunition>();
				DemoAmmunitionPrefab(DemoAmmunitionsPrefabs.DemoRock);
				DemoAmmunitionPrefab(DemoAmmunitionsPrefabs.DemoBomb);
				HudGameplayViewPrefab();
				LevelEndedViewPrefab();
			}

			void BuildTheLevel(Action<GameObject> beforeTheLevelStarts) {
				Root = new GameObject(Application.loadedLevelName);
				Root.SetActive(false);
				Camera = Root.AddComponent<Camera>();
				Camera.orthographic = true;
				Camera.orthographicSize = 1f;
				// LevelBoundaries' walls: left, right, bottom, top.
				for (int i = 0; i < 4; i++) {
					Root.AddComponent<BoxCollider>();
				}
				// The view wakes before the controller, so it hears the first ammunition selected.
				Root.AddComponent<GameplayView>();
				Controller = Root.AddComponent<BallisticLevelController>();
				AimListener = Root.GetComponent<AimListener>();

				GameObject slice = TestPrefabs.Child(Root, "Gameplay", typeof(LayerSlice));
				GameObject cannonObject = TestPrefabs.Child(slice, "Cannon");
				cannonObject.transform.position = CANNON;
				var turret = TestPrefabs.Child(cannonObject, "Turret").AddComponent<tk2dBaseSprite>();
				Cannon = cannonObject.AddComponent<Cannon>();
				TestPrefabs.Set(Cannon, "_turret", turret);
				Soldier = Character<Soldier>(slice, "Soldier", SOLDIER, ENEMY);
				Villager = Character<Villager>(slice, "Villager", VILLAGER, ALLY);

				Controller.OnEndGame += (won, stars, next) => Ends.Add(Tuple.Create(won, stars, next));
				if (beforeTheLevelStarts != null) {
					beforeTheLevelStarts(slice);
				}
				Root.SetActive(true);
			}

			public static T Character<T>(GameObject slice, string name, Vector3 position, int faction) where T : StaticCharacter {
				GameObject characterObject = TestPrefabs.Child(slice, name);
				characterObject.transform.position = position;
				// Its sprite is what keeps DestroyWhenFall from taking it out of the level.
				TestPrefabs.Child(characterObject, "Body").AddComponent<tk2dBaseSprite>();
				GameObject shield = TestPrefabs.Child(characterObject, "Shield");
				T character = characterObject.AddComponent<T>();
				characterObject.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.3f, 1f);
				TestPrefabs.Set(character, "_faction", faction);
				TestPrefabs.Set(character, "_shieldRoot", shield);
				return character;
			}

			public HudGameplayView Hud {
				get { return Object.FindObjectOfType<HudGameplayView>(); }
			}

			/// <summary>
			/// A touch and release at the screen point that puts the trajectory's apex on the target:
			/// the aim adds GameplayView's touch offset to the touched point.
			/// </summary>
			public void Shoot(Vector3 target) {
				Vector2 offset = AimListener.TouchOffsetGenerator(Cannon.BombExitPosition - Cannon.TurretPosition);
				Input.mousePosition = Camera.WorldToScreenPoint(target - (Vector3)offset);
				Input.SetMouseButton(0, true);
				Engine.RunFrames(1, 0.02f);
				Input.SetMouseButton(0, false);
				Engine.RunFrames(1, 0.02f);
			}

			/// <summary>
			/// Frames until the level has ended, two seconds at most.
			/// </summary>
			public void RunUntilTheEnd() {
				for (int frame = 0; frame < 100 && Ends.Count == 0; frame++) {
					Engine.RunFrame(0.02f);
				}
				Engine.RunFrames(5, 0.02f);
			}

			public void Dispose() {
				mRegistries.Dispose();
			}
		}

		#region Prefabs

		static GameObject PooledPrefab(string name) {
			var prefab = new GameObject(name);
			prefab.SetActive(false);
			prefab.AddComponent<PoolElement>();
			prefab.AddComponent<PoolElementDestroyMethod>();
			return prefab;
		}

		static void AmmunitionPrefab<T>() where T : ExplosiveAmmunition {
			GameObject prefab = PooledPrefab(typeof(T).Name);
			prefab.AddComponent<BoxCollider>().size = new Vector3(0.08f, 0.08f, 0.08f);
			TestPrefabs.Set(prefab.AddComponent<T>(), "_explosionRadius", 0.2f);
			Resources.Register(Folders.Prefabs + "/" + SpecialFolders.Ammunitions + "/" + typeof(T).Name, prefab);
			prefab.SetActive(true);
		}

		static void DemoAmmunitionPrefab(DemoAmmunitionsPrefabs name) {
			GameObject prefab = PooledPrefab(name.ToString());
			var selected = TestPrefabs.Child(prefab, "Selected").AddComponent<tk2dBaseSprite>();
			var deselected = TestPrefabs.Child(prefab, "Deselected").AddComponent<tk2dBaseSprite>();
			var demo = prefab.AddComponent<DemoAmmunition>();
			TestPrefabs.Set(demo, "_selectedBombSprite", selected);
			TestPrefabs.Set(demo, "_deselectedBombSprite", deselected);
			Resources.Register(Folders.Prefabs + "/" + SpecialFolders.Ammunitions + "/" + name, prefab);
			prefab.SetActive(true);
		}

		static tk2dSpriteAnimationClip Clip(string name) {
			return new tk2dSpriteAnimationClip { name = name, fps = 10f, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once,
				frames = new[] { new tk2dSpriteAnimationFrame { spriteId = 0 }, new tk2dSpriteAnimationFrame { spriteId = 1 } } };
		}

		static ConsumableIcon ConsumableIconPrefab(GameObject bar, Consumables consumable, Vector3 localPosition) {
			GameObject button = TestPrefabs.Button(bar, consumable + "Icon", localPosition);
			GameObject iconObject = TestPrefabs.Child(button, "Icon");
			var animator = iconObject.AddComponent<tk2dSpriteAnimator>();
			var library = iconObject.AddComponent<tk2dSpriteAnimation>();
			library.clips = new[] { Clip(ConsumableAnimations.Normal.ToString()), Clip(ConsumableAnimations.Using.ToString()) };
			animator.Library = library;
			var icon = button.AddComponent<ConsumableIcon>();
			TestPrefabs.Set(icon, "_icon", animator);
			TestPrefabs.Set(icon, "_price", TestPrefabs.Child(button, "Price").AddComponent<tk2dTextMesh>());
			TestPrefabs.Set(icon, "_gemIcon", TestPrefabs.Child(button, "Gem").AddComponent<tk2dBaseSprite>());
			TestPrefabs.Set(icon, "_consumableType", consumable);
			return icon;
		}

		static void HudGameplayViewPrefab() {
			HudGameplayView hud;
			GameObject slice;
			GameObject root = TestPrefabs.Layer(out hud, out slice);
			TestPrefabs.Set(hud, "_pauseButton", TestPrefabs.Button(slice, "PauseButton", new Vector3(1.4f, 0.8f, 0f)));
			TestPrefabs.Set(hud, "_restartButton", TestPrefabs.Button(slice, "RestartButton", new Vector3(0.7f, 0.8f, 0f)));
			TestPrefabs.Set(hud, "_killAllEnemiesButton", TestPrefabs.Button(slice, "KillAllEnemiesButton", new Vector3(-1.4f, -0.8f, 0f)));
			TestPrefabs.Set(hud, "_killAllAlliesButton", TestPrefabs.Button(slice, "KillAllAlliesButton", new Vector3(-1.4f, -0.8f, 0f)));
			TestPrefabs.Set(hud, "_showInterstitialButton", TestPrefabs.Button(slice, "ShowInterstitialButton", new Vector3(-1.4f, -0.8f, 0f)));
			TestPrefabs.Set(hud, "_killGnomesButton", TestPrefabs.Button(slice, "KillGnomesButton", new Vector3(-1.4f, -0.8f, 0f)));

			var bombsBackground = TestPrefabs.Child(slice, "BombsBackground").AddComponent<tk2dSlicedSprite>();
			bombsBackground.transform.localPosition = new Vector3(-1.5f, 0.8f, 0f);
			TestPrefabs.Set(hud, "_bombsBackground", bombsBackground);
			TestPrefabs.Set(hud, "_leftShootsContainerChain", TestPrefabs.Child(bombsBackground.gameObject, "LeftChain"));
			TestPrefabs.Set(hud, "_rightShootsContainerChain", TestPrefabs.Child(slice, "RightChain"));
			TestPrefabs.Set(hud, "_bombSelector", TestPrefabs.Child(slice, "BombSelector").AddComponent<tk2dBaseSprite>());
			TestPrefabs.Set(hud, "_extraBackground", TestPrefabs.Child(slice, "ExtraBackground", typeof(tk2dBaseSprite)));
			TestPrefabs.Set(hud, "_buyDiamondsButton", TestPrefabs.Child(slice, "BuyDiamondsButton"));
			TestPrefabs.Set(hud, "_notificationIcon", TestPrefabs.Child(slice, "NotificationIcon"));

			GameObject consumablesAndDiamonds = TestPrefabs.Child(slice, "ConsumablesAndDiamonds");
			consumablesAndDiamonds.transform.localPosition = new Vector3(0f, -0.8f, 0f);
			TestPrefabs.Set(hud, "_consumablesAndDiamondsAnchor", consumablesAndDiamonds.AddComponent<AnchoredPositioningBehaviour>());
			TestPrefabs.Set(hud, "_leftConsumablesContainerChain", TestPrefabs.Child(consumablesAndDiamonds, "LeftChain"));
			TestPrefabs.Set(hud, "_rightConsumablesContainerChain", TestPrefabs.Child(consumablesAndDiamonds, "RightChain"));
			GameObject bar = TestPrefabs.Child(consumablesAndDiamonds, "ConsumablesBar", typeof(tk2dSlicedSprite));
			ConsumableIconPrefab(bar, Consumables.Shield, new Vector3(-0.4f, 0f, 0f));
			ConsumableIconPrefab(bar, Consumables.CompleteProjectileTrajectory, new Vector3(0.4f, 0f, 0f));
			TestPrefabs.Set(hud, "_consumablesBar", bar.AddComponent<ConsumablesBar>());

			GameObject counterObject = TestPrefabs.Child(consumablesAndDiamonds, "DiamondsCounter");
			var counter = counterObject.AddComponent<CurrencyCounter>();
			TestPrefabs.Set(counter, "_marqueeBehaviour", counterObject.AddComponent<MarqueeBehaviour>());
			TestPrefabs.Set(counter, "_quantityCounter", counterObject.AddComponent<tk2dTextMesh>());
			TestPrefabs.Set(counter, "_currencyIcon", TestPrefabs.Child(counterObject, "Icon").AddComponent<tk2dBaseSprite>());
			TestPrefabs.Set(counter, "_currency", TypeOfCurrencies.Diamonds);
			TestPrefabs.Set(counter, "_updateAutomatically", true);
			TestPrefabs.Set(hud, "_diamondsCurrencyCounter", counter);
			TestPrefabs.Register(root, ViewsNames.HudGameplayView);
		}

		static void LevelEndedViewPrefab() {
			LevelEndedView view;
			GameObject slice;
			GameObject root = TestPrefabs.Layer(out view, out slice);
			root.AddComponent<PoolElement>();
			TestPrefabs.Set(view, "_stars", new[] { TestPrefabs.Child(slice, "Star1"), TestPrefabs.Child(slice, "Star2"), TestPrefabs.Child(slice, "Star3") });
			TestPrefabs.Set(view, "_nextButton", TestPrefabs.Button(slice, "NextButton", new Vector3(0.8f, -0.6f, 0f)));
			TestPrefabs.Set(view, "_retryButton", TestPrefabs.Button(slice, "RetryButton", new Vector3(0f, -0.6f, 0f)));
			TestPrefabs.Set(view, "_mapButton", TestPrefabs.Button(slice, "MapButton", new Vector3(-0.8f, -0.6f, 0f)));
			Resources.Register(Folders.Prefabs + "/" + Folders.Views + "/" + typeof(LevelEndedView).Name, root);
			root.SetActive(true);
		}

		static LevelEndedView ResultScreen() {
			GameObject top = LayerManager.Instance.GetCurrentTopLayer();
			return top == null ? null : top.GetComponent<LevelEndedView>();
		}

		static int StarsShown(LevelEndedView view) {
			return view.transform.GetChild(0).GetComponentsInChildren<Transform>(true).Count(child => child.name.StartsWith("Star") && child.gameObject.activeSelf);
		}

		#endregion
		#region Helpers of these jobs

		const float FRAME = 1f / 60f;
		const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		static GameObject Find(GameObject layer, string name) {
			return layer.GetComponentsInChildren<Transform>(true).First(child => child.name == name).gameObject;
		}

		/// <summary>
		/// A live LoadingManager object in this test's scene, set going as Main sets it.
		/// </summary>
		static void LiveLoadingManager() {
			var loadingManager = new GameObject("LoadingManager").AddComponent<LoadingManager>();
			Object.DontDestroyOnLoad(loadingManager.gameObject);
			typeof(LoadingManager).GetField("_sInstance", ANY).SetValue(null, loadingManager);
			LoadingManager.Initialize(LoadingView.Create, 1f);
		}

		/// <summary>
		/// Loses level 0-0-0 (a shot on the villager) and presses a button of the result screen.
		/// </summary>
		static void LoseAndPress(LevelScene level, string button) {
			LiveLoadingManager();
			level.Shoot(level.Villager.transform.position);
			level.RunUntilTheEnd();
			Engine.RunFrames(60, FRAME);
			LevelEndedView result = ResultScreen();
			Assert.NotNull(result);
			TestPrefabs.Press(result.gameObject, Find(result.gameObject, button));
			Engine.RunFrames(60 * 3, FRAME);
		}

		static void DiamondBoxPrefab() {
			GameObject prefab = PooledPrefab(typeof(DiamondBox).Name);
			prefab.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
			prefab.AddComponent<ITouchable>();
			GameObject diamond = TestPrefabs.Child(prefab, "Diamond", typeof(tk2dBaseSprite), typeof(tk2dSpriteAnimator));
			var library = diamond.AddComponent<tk2dSpriteAnimation>();
			library.clips = new[] { Clip(GuiDiamondAnimations.Shinning.ToString()) };
			diamond.GetComponent<tk2dSpriteAnimator>().Library = library;
			diamond.AddComponent<ShinningDiamond>();
			TestPrefabs.Child(prefab, "TutorialHand", typeof(tk2dBaseSprite), typeof(TutorialHand));
			prefab.AddComponent<DiamondBox>();
			Resources.Register(Folders.Prefabs + "/" + typeof(DiamondBox).Name, prefab);
			prefab.SetActive(true);

			GameObject effect = PooledPrefab(typeof(DiamondEffect).Name);
			effect.AddComponent<tk2dBaseSprite>();
			effect.AddComponent<DiamondEffect>();
			Resources.Register(Folders.Prefabs + "/Effects/" + typeof(DiamondEffect).Name, effect);
			effect.SetActive(true);
		}

		static void MiniLoadingViewPrefab() {
			MiniLoadingView view;
			GameObject slice;
			GameObject root = TestPrefabs.Layer(out view, out slice);
			root.AddComponent<PoolElement>();
			root.AddComponent<PoolElementDestroyMethod>();
			Resources.Register(Folders.Prefabs + "/" + Folders.Views + "/" + typeof(MiniLoadingView).Name, root);
			root.SetActive(true);
		}

		#endregion

		#region J3 Retry and return to the map

		[Fact]
		public void TheResultScreensRetryReloadsTheLevelCountingARetryAndItsMapButtonLoadsTheMap() {
			string levelScene = LevelNameProcessor.GetSceneNameOfLevel(LEVEL);
			// The consumable advertising counter is left out: the start (ConsumableAdvertisingManager)
			// gives it an evaluator that counts only once every consumable is unlocked.
			string[] counters = {
				RetryCounters.LevelCountersAliases.RETRIES_TO_SHOW_TUTORIAL_COUNTER, RetryCounters.LevelCountersAliases.SHIELD_COUNTER,
				RetryCounters.LevelCountersAliases.COMPLETE_PROJECTILE_TRAJECTORY_COUNTER,
				RetryCounters.LevelCountersAliases.INTERSTITIAL_COUNTER, RetryCounters.LevelCountersAliases.SKIP_COUNTER };
			using (var level = new LevelScene()) {
				// The counters are the process's: from zero, one retry counts one, whatever level
				// was counted before.
				RetryCounters.LevelRetryCounter.ClearAllCounters();

				LoseAndPress(level, "RetryButton");

				Assert.Equal(levelScene, Application.loadedLevelName);
				Assert.Equal(levelScene, LoadingManager.LastLoadedScene);
				Assert.True(level.Root == null);
				Assert.All(counters, counter => Assert.Equal(1, RetryCounters.LevelRetryCounter.GetCounter(counter)));
			}
			using (var level = new LevelScene()) {
				RetryCounters.LevelRetryCounter.ClearAllCounters();

				LoseAndPress(level, "MapButton");

				Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
				Assert.Equal(levelScene, LoadingManager.LastLoadedScene);
				Assert.True(level.Root == null);
				// Going to the map is no retry.
				Assert.All(counters, counter => Assert.Equal(0, RetryCounters.LevelRetryCounter.GetCounter(counter)));
			}
		}

		#endregion

		#region J27 Cheats

		[Fact]
		public void TheHiddenKillAllEnemiesButtonOfTheHudWinsTheLevel() {
			using (var level = new LevelScene()) {
				GameObject hud = level.Hud.gameObject;
				GameObject cheat = Find(hud, "KillAllEnemiesButton");
				Assert.False(cheat.activeSelf);
				Assert.False(Find(hud, "KillAllAlliesButton").activeSelf);
				Assert.False(Find(hud, "KillGnomesButton").activeSelf);
				Assert.False(Find(hud, "ShowInterstitialButton").activeSelf);

				// Shown, as a debug build would.
				cheat.SetActive(true);
				TestPrefabs.Press(hud, cheat);
				level.RunUntilTheEnd();

				Assert.Equal(CharacterState.Dead, level.Soldier.CurrentCharacterState);
				Assert.Equal(CharacterState.Alive, level.Villager.CurrentCharacterState);
				var end = Assert.Single(level.Ends);
				Assert.True(end.Item1);
				Assert.Equal(LevelStates.Accomplished, LevelStateManager.GetLevelState(LEVEL).LevelState);
				Assert.True(ResultScreen().HasWon);
			}
		}

		#endregion

		#region J25 Diamond chests

		[Fact]
		public void AnEnemysDroppedDiamondChestTappedPaysItsDiamondsIntoTheCounter() {
			const float DROP = 5f;
			// The drop's cooldown is the process's; its end was scheduled in another test's scene.
			typeof(RandomDiamondDrop).GetField("sIsInCooldown", ANY).SetValue(null, false);
			using (var level = new LevelScene(DiamondBoxPrefab,
				// A second enemy keeps the level running after the first one falls.
				slice => LevelScene.Character<Soldier>(slice, "Soldier2", new Vector3(1.5f, -0.5f, 0f), ENEMY))) {
				var drop = level.Soldier.gameObject.AddComponent<RandomDiamondDrop>();
				drop.Chance = 1f;
				drop.DropQuantity = DROP;
				var diamonds = CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString());
				float before = diamonds.GetValue();
				int fromEnemies = SaveManagerAdditions.GetTotalDiamondsEarnedFromEnemies();

				level.Shoot(level.Soldier.transform.position);
				for (int frame = 0; frame < 150 && level.Soldier.CurrentCharacterState != CharacterState.Dead; frame++) {
					Engine.RunFrame(0.02f);
				}
				// The chest falls and lands.
				Engine.RunFrames(150, 0.02f);
				Assert.Equal(CharacterState.Dead, level.Soldier.CurrentCharacterState);
				Assert.Equal(LevelControllerState.Running, level.Controller.State);
				DiamondBox box = Object.FindObjectOfType<DiamondBox>();
				Assert.NotNull(box);
				Assert.Same(GameplayView.DynamicLayer.UniqueLayer.transform, box.transform.parent);
				Assert.Equal(before, diamonds.GetValue());

				TestPrefabs.Press(GameplayView.DynamicLayer.gameObject, box.gameObject);

				Assert.Equal(before + DROP, diamonds.GetValue());
				Assert.Equal(fromEnemies + (int)DROP, SaveManagerAdditions.GetTotalDiamondsEarnedFromEnemies());
				CurrencyCounter counter = level.Hud.DiamondsCurrencyCounter;
				Assert.False(counter.UpdateAutomatically);
				// The diamonds fly to the counter, then the chest goes.
				Engine.RunFrames(60 * 4, FRAME);
				Assert.True(counter.UpdateAutomatically);
				Assert.False(box.gameObject.activeInHierarchy);
				Assert.Equal(before + DROP, diamonds.GetValue());
			}
		}

		#endregion

		#region J11 Interstitials

		[Fact]
		public void AnInterstitialIsShownOnlyAfterTheMediatorsCooldownAndNeverWithNoAds() {
			TestScene.Fresh();
			using (new ProcessRegistries()) {
				PersistenceBridge.Initialize("key", "vector", "salt");
				LayerManager.Initialize(1136, 640, 1f);
				GameTimeScheduler.Create();
				NextFrameScheduler.Create();
				MiniLoadingViewPrefab();
				// AdsMediator's one instance dies with the scene it was made in (as EconomyTests).
				if (AdsMediator.Instance == null) {
					typeof(AdsMediator).GetProperty("Instance").SetValue(null, new GameObject("AdsMediator").AddComponent<AdsMediator>());
				}
				AdsManager.Initialize();
				Engine.RunFrames(1, FRAME);
				var results = new List<InterstitialResult>();
				InterstitialResultHandler record = (result, provider) => results.Add(result);

				Assert.Equal(InterstitialVerificationResult.InCooldown, AdsManager.IsInterstitialAndInternetAvailable());
				Assert.False(AdsManager.TryShowInterstitial(InterstitialScenario.Map, record));
				// The mediator's cooldown is 120 s of game time.
				Engine.RunFrames(3 * 121, 1f / 3f);
				SaveManagerAdditions.SetHasNoAds(true);
				Assert.Equal(InterstitialVerificationResult.HasNoAdsPurchased, AdsManager.IsInterstitialAndInternetAvailable());
				Assert.False(AdsManager.TryShowInterstitial(InterstitialScenario.Map, record));
				SaveManagerAdditions.SetHasNoAds(false);
				Assert.Equal(InterstitialVerificationResult.CanShow, AdsManager.IsInterstitialAndInternetAvailable());

				Assert.True(AdsManager.TryShowInterstitial(InterstitialScenario.Map, record));
				Assert.True(AdsMediator.Instance.IsShowingInterstitial);
				Assert.NotNull(LayerManager.Instance.GetCurrentTopLayer().GetComponent<MiniLoadingView>());
				Engine.RunFrames((int)Math.Round((AdNetworkProvider.INTERSTITIAL_SECONDS + 0.5f) / FRAME), FRAME);

				Assert.True(Assert.Single(results).Success);
				Assert.False(AdsMediator.Instance.IsShowingInterstitial);
				Assert.Null(LayerManager.Instance.GetCurrentTopLayer());
				// A new cooldown starts.
				Assert.Equal(InterstitialVerificationResult.InCooldown, AdsManager.IsInterstitialAndInternetAvailable());
			}
		}

		#endregion
	}
}
