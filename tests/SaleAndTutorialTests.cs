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
using peldador.MedievalToyWars.Serializables.Actions;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.TutorialSystem;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.Serializables.Actions;
using peldador.Purchasing;
using peldador.TextureLoader;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

namespace peldador.Tests
{
	/// <summary>
	/// J13: a sale offered through SaleManager under its rules, with prices from a test-side store
	/// plugin. J17: a level whose Level asset holds a PlayTutorialAction, started as GameplayTests
	/// builds level 0-0-0.
	/// </summary>
	public class SaleAndTutorialTests
	{
		const float FRAME = 1f / 60f;

		#region Sales

		/// <summary>
		/// A store that only answers prices: the normal price of any item, a lower one for "_Sale"
		/// aliases. It never starts a purchase or a restore.
		/// </summary>
		sealed class PricesOnlyPlugin : BasePurchasePlugin
		{
			public override void Initialize() { }
			public override bool BeginPurchasing(string itemIdentifier) { return false; }
			public override bool BeginRestoringAllPurchases() { return false; }
			public override string GetLocalizedItemPrice(string itemIdentifier) {
				return itemIdentifier.EndsWith("_Sale", StringComparison.Ordinal) ? "$0.99" : "$1.99";
			}
			public override string GetItemPriceCurrencySymbol(string itemIdentifier) { return "$"; }
			public override decimal? GetItemPrice(string itemIdentifier) {
				return itemIdentifier.EndsWith("_Sale", StringComparison.Ordinal) ? 0.99m : 1.99m;
			}
		}

		static void SaleViewPrefab() {
			SaleView saleView;
			GameObject slice;
			GameObject root = TestPrefabs.Layer(out saleView, out slice);
			TestPrefabs.Set(saleView, "_closeButton", TestPrefabs.Button(slice, "CloseButton", new Vector3(1.2f, 0.7f, 0f)));
			TestPrefabs.Set(saleView, "_buyButton", TestPrefabs.Button(slice, "BuyButton", new Vector3(0f, -0.6f, 0f)));
			TestPrefabs.Set(saleView, "_saleText", TestPrefabs.Child(slice, "SaleText").AddComponent<tk2dTextMesh>());
			TestPrefabs.Set(saleView, "_skinTitle", TestPrefabs.Child(slice, "SkinTitle").AddComponent<tk2dTextMesh>());
			TestPrefabs.Set(saleView, "_skinNormalPrice", TestPrefabs.Child(slice, "NormalPrice").AddComponent<tk2dTextMesh>());
			TestPrefabs.Set(saleView, "_skinSalePrice", TestPrefabs.Child(slice, "SalePrice").AddComponent<tk2dTextMesh>());
			TestPrefabs.Register(root, ViewsNames.SaleView);
		}

		static SaleView TopSaleView() {
			GameObject top = LayerManager.Instance.GetCurrentTopLayer();
			return top == null ? null : top.GetComponent<SaleView>();
		}

		static long DaysAgo(double days) {
			return DateTime.Now.AddDays(-days).Ticks;
		}

		[Fact]
		public void ASaleIsShownUnderItsRulesAndNotAgainWhenTheySayNo() {
			FieldInfo pluginField = typeof(PurchaseManager).GetField("sPlugin", BindingFlags.NonPublic | BindingFlags.Static);
			object previousPlugin = pluginField.GetValue(null);
			bool currenciesWereMade = CurrenciesDatabase.Instance != null;
			bool shopWasMade = ShopItemsDatabase.Instance != null;
			NetworkReachability reachability = Application.internetReachability;
			try {
				TestScene.Fresh();
				PersistenceBridge.Initialize("key", "vector", "salt");
				CurrenciesDatabase.Initialize();
				CurrenciesDatabase.Instance.Load();
				ShopItemsDatabase.Initialize();
				ShopItemsDatabase.Instance.Load();
				HatsDatabase.Initialize();
				ChaptersDatabase.LoadAll();
				CurrencyManager.Initialize();
				LocalizationManager.Initialize();
				LayerManager.Initialize(1136, 640, 1f);
				GameTimeScheduler.Create();
				NextFrameScheduler.Create();
				PurchaseManager.Initialize(new PricesOnlyPlugin());
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				SaleViewPrefab();

				var hat = new BuyableHatStoreItem("CENTURIAN", 1);
				string alias = "BuyableHatStoreItem_CENTURIAN";
				int closed = 0;
				Action onClose = () => closed++;

				// No durable purchase yet: no sales.
				SaveManagerAdditions.SetFirstTimeOpenedGame(DaysAgo(3));
				Assert.False(SaleManager.TryToShowSale(hat, onClose));
				SaveManagerAdditions.SetCanShowSales(true);
				// Less than a full day since the first open: none.
				SaveManagerAdditions.SetFirstTimeOpenedGame(DaysAgo(0.5));
				Assert.False(SaleManager.TryToShowSale(hat, onClose));
				// Offline: none.
				SaveManagerAdditions.SetFirstTimeOpenedGame(DaysAgo(3));
				Application.internetReachability = NetworkReachability.NotReachable;
				Assert.False(SaleManager.TryToShowSale(hat, onClose));
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Assert.Null(TopSaleView());

				// First showing, with both store prices.
				Assert.True(SaleManager.TryToShowSale(hat, onClose));
				Engine.RunFrames(60, FRAME);
				SaleView view = TopSaleView();
				Assert.NotNull(view);
				Assert.Equal("$1.99", view.transform.GetChild(0).Find("NormalPrice").GetComponent<tk2dTextMesh>().text);
				Assert.Equal("$0.99", view.transform.GetChild(0).Find("SalePrice").GetComponent<tk2dTextMesh>().text);
				TestPrefabs.Press(view.gameObject, view.transform.GetChild(0).Find("CloseButton").gameObject);
				Engine.RunFrames(60, FRAME);
				Assert.Equal(1, closed);
				Assert.Null(TopSaleView());
				Assert.True(SaveManagerAdditions.GetLastTimeOfferedSale(alias) > 0);
				Assert.True(SaveManagerAdditions.NeedsToShowSale(alias));

				// Offered just now: not again within two days.
				Assert.False(SaleManager.TryToShowSale(hat, onClose));
				Assert.Null(TopSaleView());

				// Two days on: the second and last showing.
				SaveManagerAdditions.SetLastTimeOfferedSale(alias, DaysAgo(2.5));
				Assert.True(SaleManager.TryToShowSale(hat, onClose));
				Engine.RunFrames(60, FRAME);
				view = TopSaleView();
				Assert.NotNull(view);
				Assert.True(view.OnEscapeKeyDown());
				Engine.RunFrames(60, FRAME);
				Assert.Equal(2, closed);
				Assert.False(SaveManagerAdditions.NeedsToShowSale(alias));

				// Never again, however long after.
				SaveManagerAdditions.SetLastTimeOfferedSale(alias, DaysAgo(10));
				Assert.False(SaleManager.TryToShowSale(hat, onClose));
				Assert.Null(TopSaleView());
				Assert.Equal(2, closed);
			} finally {
				Application.internetReachability = reachability;
				pluginField.SetValue(null, previousPlugin);
				if (!currenciesWereMade) {
					typeof(CurrenciesDatabase).GetField("_sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				}
				if (!shopWasMade) {
					typeof(ShopItemsDatabase).GetField("_sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				}
			}
		}

		#endregion

		#region Tutorials (level 0-0-0 as GameplayTests builds it)

		static readonly LevelIdentification LEVEL = new LevelIdentification(0, 0, 0);
		static readonly LevelIdentification NEXT_LEVEL = new LevelIdentification(0, 0, 1);

		// The level camera sits at the origin with the game's orthographic size 1: the view spans
		// x -1.775..1.775 and y -1..1.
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
		/// </summary>
		public sealed class CountedGood : BuyableGood
		{
			public int Effects;

			public override void DoEffect(object additionalData) {
				Effects++;
			}
		}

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

			public LevelScene(Action beforeTheLevelLoads = null) {
				TestScene.Fresh();
				mRegistries = new ProcessRegistries();
				try {
					StartTheGame();
					RegisterPrefabs();
					if (beforeTheLevelLoads != null) {
						beforeTheLevelLoads();
					}
					Application.loadedLevelName = LevelNameProcessor.GetSceneNameOfLevel(LEVEL);
					BuildTheLevel();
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

			void BuildTheLevel() {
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
				Root.SetActive(true);
			}

			static T Character<T>(GameObject slice, string name, Vector3 position, int faction) where T : StaticCharacter {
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

		/// <summary>
		/// Stands in for TutorialView (its prefab chain, the king chat and the TutorialAnimation
		/// prefab, is not built here): a layer that keeps the datapack it receives.
		/// </summary>
		public sealed class RecordedTutorialView : IInputReceivable
		{
			public TutorialDatapack Datapack;

			public override void OnStart() { }

			public override void OnDataPackReceived(object dataPack) {
				Datapack = (TutorialDatapack)dataPack;
			}
		}

		static void TutorialViewPrefab() {
			RecordedTutorialView view;
			GameObject slice;
			GameObject root = TestPrefabs.Layer(out view, out slice);
			TestPrefabs.Register(root, ViewsNames.TutorialView);
		}

		/// <summary>
		/// The shipped Level asset of 0-0-0, with a PlayTutorialAction added to its start actions.
		/// </summary>
		static void LevelAssetWithTutorial() {
			TutorialViewPrefab();
			Level level = LevelsDatabase.GetLevel(LEVEL);
			var action = new PlayTutorialAction { TutorialToPlay = Tutorials.Rock };
			ILevelStartedAction[] actions = level.OnLevelStartedActions ?? new ILevelStartedAction[0];
			TestPrefabs.Set(level, "_onLevelStartedActions", actions.Concat(new ILevelStartedAction[] { action }).ToArray());
			Resources.Register(Folders.ScriptableObjects + "/" + Folders.Levels + "/0/0/0", level);
		}

		static int TutorialsShown() {
			return Object.FindObjectsOfType<RecordedTutorialView>().Count(view => view.Datapack != null && view.Datapack.TutorialIdentifier == Tutorials.Rock);
		}

		[Fact]
		public void ALevelTutorialShowsOnTheFirstAttemptAndOnTheThirdRetryUntilPlayed() {
			RetryCounters.LevelRetryCounter.ClearAllCounters();
			try {
				// First attempt, tutorial pending: shown.
				using (var level = new LevelScene(LevelAssetWithTutorial)) {
					Assert.True(TutorialManager.NeedsToPlayTutorial(Tutorials.Rock));
					Assert.Equal(1, TutorialsShown());
				}
				// Retries one and two: skipped; the third: shown again.
				RetryCounters.CountOnLevelRetry(LEVEL);
				using (var level = new LevelScene(LevelAssetWithTutorial)) {
					Assert.Equal(0, TutorialsShown());
				}
				RetryCounters.CountOnLevelRetry(LEVEL);
				using (var level = new LevelScene(LevelAssetWithTutorial)) {
					Assert.Equal(0, TutorialsShown());
				}
				RetryCounters.CountOnLevelRetry(LEVEL);
				using (var level = new LevelScene(LevelAssetWithTutorial)) {
					Assert.Equal(1, TutorialsShown());
					// Reaching the count cleared it.
					Assert.Equal(0, RetryCounters.LevelRetryCounter.GetCounter(RetryCounters.LevelCountersAliases.RETRIES_TO_SHOW_TUTORIAL_COUNTER));
					// Winning marks it played (the tutorial closed first, as its OK would).
					LayerManager.Instance.RemoveLayer(Object.FindObjectOfType<RecordedTutorialView>().gameObject);
					Engine.RunFrames(60, 0.02f);
					level.Shoot(level.Soldier.transform.position);
					level.RunUntilTheEnd();
					Assert.True(Assert.Single(level.Ends).Item1);
					Assert.False(TutorialManager.NeedsToPlayTutorial(Tutorials.Rock));
				}
				// Played (each scene starts on a fresh save, so as the win saved it): not shown, on
				// a first attempt nor when the retries reach three.
				RetryCounters.LevelRetryCounter.ClearAllCounters();
				using (var level = new LevelScene(() => { LevelAssetWithTutorial(); TutorialManager.SetNeedsToPlayTutorial(Tutorials.Rock, false); })) {
					Assert.Equal(0, TutorialsShown());
				}
				for (int retry = 0; retry < 3; retry++) {
					RetryCounters.CountOnLevelRetry(LEVEL);
				}
				using (var level = new LevelScene(() => { LevelAssetWithTutorial(); TutorialManager.SetNeedsToPlayTutorial(Tutorials.Rock, false); })) {
					Assert.Equal(0, TutorialsShown());
				}
			} finally {
				RetryCounters.LevelRetryCounter.ClearAllCounters();
			}
		}

		#endregion
	}
}
