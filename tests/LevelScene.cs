using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using peldador.Player;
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
		/// beforeTheLevelLoads runs once the game is started and the prefabs registered (a tweaked
		/// asset); beforeTheLevelStarts gets the gameplay slice before the level object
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
			Prefabs.Register();
			ExplosionEffectGenerator.Initialize();
			AmmunitionFactory.AmmunitionGenerator = PoolAmmunitionGenerator.Instance;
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

			GameObject slice = Prefabs.Child(Root, "Gameplay", typeof(LayerSlice));
			GameObject cannonObject = Prefabs.Child(slice, "Cannon");
			cannonObject.transform.position = CANNON;
			var turret = Prefabs.Child(cannonObject, "Turret").AddComponent<tk2dBaseSprite>();
			Cannon = cannonObject.AddComponent<Cannon>();
			Prefabs.Set(Cannon, "_turret", turret);
			Soldier = Character<Soldier>(slice, "Soldier", SOLDIER, ENEMY);
			Villager = Character<Villager>(slice, "Villager", VILLAGER, ALLY);

			Controller.OnEndGame += (won, stars, next) => Ends.Add(Tuple.Create(won, stars, next));
			if (beforeTheLevelStarts != null) {
				beforeTheLevelStarts(slice);
			}
			Root.SetActive(true);
		}

		public static T Character<T>(GameObject slice, string name, Vector3 position, int faction) where T : StaticCharacter {
			GameObject characterObject = Prefabs.Child(slice, name);
			characterObject.transform.position = position;
			// Its sprite is what keeps DestroyWhenFall from taking it out of the level.
			Prefabs.Child(characterObject, "Body").AddComponent<tk2dBaseSprite>();
			GameObject shield = Prefabs.Child(characterObject, "Shield");
			T character = characterObject.AddComponent<T>();
			characterObject.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.3f, 1f);
			Prefabs.Set(character, "_faction", faction);
			Prefabs.Set(character, "_shieldRoot", shield);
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

		#region Result screen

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
