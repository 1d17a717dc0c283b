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
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.TextureLoader;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;
using Object = UnityEngine.Object;

namespace peldador.Tests
{
	/// <summary>
	/// The game's start fills some registries once a process (PoolManager's pools, the texture
	/// loader's managers, the ammunition generator's demo pools, the databases' instances), and
	/// Engine.Reset does not reach them: a pool made in another test hands out that test's
	/// destroyed copies, a second registration throws, a database keeps the asset it read first
	/// (destroyed since). Each test sets them aside, fills fresh ones for its own scene, and puts
	/// the others back when it ends, so a later start (StartTests runs Main) finds them as it
	/// would in a new process. LoadingManager's one object, made at the start, dies with the first
	/// Engine.Reset after it (as MapTests puts a live one back): a test that makes its own asks for
	/// it to be set aside too.
	/// </summary>
	sealed class ProcessRegistries : IDisposable
	{
		const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Type[] DATABASES = {
			typeof(CurrenciesDatabase), typeof(FactionsDatabase), typeof(LevelsToStartDatabase), typeof(MapElementsDatabase),
			typeof(ShopItemsDatabase), typeof(MusicsDatabase), typeof(BundleIdentifierDatabase), typeof(HatsDatabase), typeof(CannonsDatabase)
		};
		readonly List<Tuple<FieldInfo, object, object>> mSetAside = new List<Tuple<FieldInfo, object, object>>();

		public ProcessRegistries(bool setAsideLoadingManager = false) {
			SetAside(typeof(PoolManager), "mPools", PoolManager.Instance, true);
			SetAside(typeof(TextureLoaderManager), "sTextureManagers", null, true);
			SetAside(typeof(PoolAmmunitionGenerator), "mCreatedDemoPools", PoolAmmunitionGenerator.Instance, true);
			foreach (Type database in DATABASES) {
				SetAside(database, "_sInstance", null, false);
			}
			if (setAsideLoadingManager) {
				SetAside(typeof(LoadingManager), "_sInstance", null, false);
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
	/// Level 0-0-0 played as its scene holds it: the level object (GameplayView, AimListener,
	/// BallisticLevelController, LevelBoundaries, PausableBehaviour, PausableBehaviourGroup,
	/// Camera) with the gameplay slice, the cannon and the characters below it; its Level asset is the shipped
	/// ScriptableObjects/Levels/0/0/0 (a rock, then a bomb). The HUD and the result screen are the
	/// view prefabs the level loads. Built with the started game (what Main's Awake sets going that
	/// a level uses) and the prefabs the level loads.
	/// </summary>
	sealed class LevelScene : IDisposable
	{
		public static readonly LevelIdentification LEVEL = new LevelIdentification(0, 0, 0);
		public static readonly LevelIdentification NEXT_LEVEL = new LevelIdentification(0, 0, 1);

		// The level camera sits at the origin with the game's orthographic size 1: the view spans
		// x -1.775..1.775 and y -1..1.
		public static readonly Vector3 CANNON = new Vector3(-0.2f, -0.7f, 0f);
		public static readonly Vector3 SOLDIER = new Vector3(0.9f, 0.3f, 0f);
		public static readonly Vector3 VILLAGER = new Vector3(-1.1f, 0.3f, 0f);

		public const int ENEMY = 0;
		public const int ALLY = 1;

		readonly ProcessRegistries mRegistries;
		readonly List<string> mExceptions = new List<string>();

		public GameObject Root;
		public Camera Camera;
		public BallisticLevelController Controller;
		public AimListener AimListener;
		public Cannon Cannon;
		public Soldier Soldier;
		public Villager Villager;
		public readonly List<Tuple<bool, NumberOfStars?, LevelIdentification>> Ends = new List<Tuple<bool, NumberOfStars?, LevelIdentification>>();

		/// <summary>
		/// beforeTheLevelLoads runs once the game is started and the prefabs registered (more prefabs,
		/// a tweaked asset); beforeTheLevelStarts gets the gameplay slice before the level object
		/// wakes (more characters).
		/// </summary>
		public LevelScene(Action beforeTheLevelLoads = null, Action<GameObject> beforeTheLevelStarts = null, bool setAsideLoadingManager = false) {
			TestScene.Fresh();
			// A level test fails when the game logs an exception (Dispose checks).
			Application.logMessageReceived += (condition, stackTrace, type) => {
				if (type == LogType.Exception) {
					mExceptions.Add(condition + "\n" + stackTrace);
				}
			};
			mRegistries = new ProcessRegistries(setAsideLoadingManager);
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
			TestScene.Layers();
			// The explosion pools go into this test's registries, which ProcessRegistries empties first.
			peldador.Player.Prefabs.Register();
			ExplosionEffectGenerator.Initialize();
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
			// Pausing physics pauses the level's content (the controller's PausableBehaviour too).
			Root.AddComponent<PausableBehaviourGroup>();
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
			Xunit.Assert.Empty(mExceptions);
		}

		#region Prefabs

		public static GameObject PooledPrefab(string name) {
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

		public static tk2dSpriteAnimationClip Clip(string name) {
			return new tk2dSpriteAnimationClip { name = name, fps = 10f, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once,
				frames = new[] { new tk2dSpriteAnimationFrame { spriteId = 0 }, new tk2dSpriteAnimationFrame { spriteId = 1 } } };
		}

		static ConsumableIcon ConsumableIconPrefab(GameObject bar, Consumables consumable, Vector3 localPosition) {
			GameObject button = TestPrefabs.Button(bar, consumable + "Icon", localPosition);
			GameObject iconObject = TestPrefabs.Child(button, "Icon");
			// Its sprite's size lays the icons out side by side (ConsumablesBar.Refresh).
			iconObject.AddComponent<tk2dSlicedSprite>().dimensions = new Vector2(0.64f, 0.32f);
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

		public static LevelEndedView ResultScreen() {
			GameObject top = LayerManager.Instance.GetCurrentTopLayer();
			return top == null ? null : top.GetComponent<LevelEndedView>();
		}

		public static int StarsShown(LevelEndedView view) {
			return view.transform.GetChild(0).GetComponentsInChildren<Transform>(true).Count(child => child.name.StartsWith("Star") && child.gameObject.activeSelf);
		}

		#endregion
	}
}
