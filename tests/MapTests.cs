using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using peldador.Player;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.MedievalToyWars.Databases;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.Levels;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Map;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Serializables.Actions;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Messaging;
using peldador.NotificationServices;
using peldador.NotificationServices.NativeToolkit;
using peldador.TextureLoader;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

namespace peldador.Tests
{
	/// <summary>
	/// The Map scene as the editor holds it: the MapView root (Camera, MapView) over one slice with
	/// the scrolling root, under it a flag (LevelShortcut{c}_{g}_{l}) for every level of the
	/// chapters, mine 1 and gate 2 (the gate of the constraint 0-6-0). The data is the shipped one,
	/// copied, with those two map elements listed in MapElements.
	/// </summary>
	public class MapTests : IDisposable
	{
		const float FRAME = 1f / 60f;
		const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly LevelIdentification LEVEL = new LevelIdentification(0, 0, 0);
		static readonly LevelIdentification GATE_CONSTRAINT = new LevelIdentification(0, 6, 0);
		static readonly MapElementIdentification MINE = new MapElementIdentification(1);
		static readonly MapElementIdentification GATE = new MapElementIdentification(2);

		/// <summary>
		/// Process-wide state the map uses and Engine.Reset does not reach (as ProcessRegistries sets
		/// a level test's aside): each test starts from none and puts back what was there.
		/// </summary>
		static readonly Tuple<Type, string>[] SINGLETONS = {
			Tuple.Create(typeof(PoolManager), "mPools"),
			Tuple.Create(typeof(TextureLoaderManager), "sTextureManagers"),
			Tuple.Create(typeof(MapMessageCentral), "_sInstance"),
			Tuple.Create(typeof(FlagAnimationSetter), "_sInstance"),
			Tuple.Create(typeof(MapElementAnimationSetter), "_sInstance"),
			// LoadingManager's one object, made by its static constructor at the start, dies with
			// the first Engine.Reset after it; a test that loads a scene gives it a live one.
			Tuple.Create(typeof(LoadingManager), "_sInstance"),
			Tuple.Create(typeof(CurrenciesDatabase), "_sInstance"),
			Tuple.Create(typeof(FactionsDatabase), "_sInstance"),
			Tuple.Create(typeof(LevelsToStartDatabase), "_sInstance"),
			Tuple.Create(typeof(MapElementsDatabase), "_sInstance"),
			Tuple.Create(typeof(ShopItemsDatabase), "_sInstance"),
			Tuple.Create(typeof(MusicsDatabase), "_sInstance"),
			Tuple.Create(typeof(BundleIdentifierDatabase), "_sInstance"),
			Tuple.Create(typeof(HatsDatabase), "_sInstance"),
			Tuple.Create(typeof(CannonsDatabase), "_sInstance"),
		};

		readonly List<Tuple<FieldInfo, object, object>> mSetAside = new List<Tuple<FieldInfo, object, object>>();
		readonly bool mUnlockPending = UnlockAdvisor.IsPending;
		bool mStarted;

		static readonly List<string> sDelivered = new List<string>();

		MapView mMapView;
		Mine mMine;
		Gate mGate;

		public MapTests() {
			foreach (var singleton in SINGLETONS) {
				FieldInfo field = singleton.Item1.GetField(singleton.Item2, ANY);
				object owner = field.IsStatic ? null : PoolManager.Instance;
				mSetAside.Add(Tuple.Create(field, owner, field.GetValue(owner)));
				bool collection = singleton.Item2 == "mPools" || singleton.Item2 == "sTextureManagers";
				field.SetValue(owner, collection ? Activator.CreateInstance(field.FieldType) : null);
			}
			sDelivered.Clear();
		}

		public void Dispose() {
			// An open layer holds a physics pause shared by the whole process: what is left open is
			// closed, as the player would.
			if (mStarted) {
				Engine.RunFrames(30, FRAME);
				for (int i = 0; i < 5 && LayerManager.Instance.GetCurrentTopLayer() != null; i++) {
					LayerManager.Instance.RemoveLayer(LayerManager.Instance.GetCurrentTopLayer(), false, true);
					Engine.RunFrames(30, FRAME);
				}
			}
			foreach (var setAside in mSetAside) {
				setAside.Item1.SetValue(setAside.Item2, setAside.Item3);
			}
			UnlockAdvisor.IsPending = mUnlockPending;
		}

		#region Game and scene

		/// <summary>
		/// What Main sets going that the map uses, on a fresh save and a copy of the shipped data
		/// holding the given level asset files. The level states are set before the notifier
		/// listens, as a saved game holds them (no animation pending).
		/// </summary>
		void Game(Action savedGame = null, params Tuple<string, string>[] files) {
			string folder = TestScene.Fresh();
			mStarted = true;
			string resources = Path.Combine(folder, "Resources");
			CopyDirectory(Resources.RootFolder, resources);
			File.WriteAllText(Path.Combine(resources, "ScriptableObjects", "MapElements.json"), @"{ ""_mapElements"": [
				{ ""Key"": { ""_id"": 1 }, ""Value"": { ""_defaultVisibilityState"": true, ""_associatedConstraint"": null } },
				{ ""Key"": { ""_id"": 2 }, ""Value"": { ""_defaultVisibilityState"": false, ""_associatedConstraint"": { ""_chapterId"": 0, ""_groupId"": 6, ""_levelId"": 0 } } } ] }");
			foreach (var file in files) {
				File.WriteAllText(Path.Combine(resources, file.Item1), file.Item2);
			}
			Resources.RootFolder = resources;

			PersistenceBridge.Initialize("key", "vector", "salt");
			DatabasesInitializer.InitializeAllDatabases();
			ChaptersDatabase.LoadAll();
			GameplayTextureLoader.RegisterAllTextureCollections();
			CurrencyManager.Initialize();
			LevelStateManager.Notifier = null;
			LevelsToStartDatabase.Instance.StartAll();
			if (savedGame != null) {
				savedGame();
			}
			LevelStateManager.Notifier = new DefaultLevelStateNotifier();
			LocalizationManager.Initialize();
			TestScene.Layers();
			Prefabs.Register();
			Prefabs.Register();
		}

		static void CopyDirectory(string from, string to) {
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from)) {
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			}
			foreach (string directory in Directory.GetDirectories(from)) {
				CopyDirectory(directory, Path.Combine(to, Path.GetFileName(directory)));
			}
		}

		static tk2dSpriteCollectionData sAtlas;

		/// <summary>
		/// Clips of two frames; the last frame of each is a sprite of its own (the clip's index), so
		/// the sprite shown at rest tells the clip.
		/// </summary>
		static tk2dSpriteAnimation Library(GameObject parent, string[] clipNames) {
			var library = Prefabs.Child(parent, "Library").AddComponent<tk2dSpriteAnimation>();
			library.clips = clipNames.Select((name, index) => new tk2dSpriteAnimationClip {
				name = name, fps = 10f, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once,
				frames = new[] { new tk2dSpriteAnimationFrame { spriteCollection = sAtlas, spriteId = 0 }, new tk2dSpriteAnimationFrame { spriteCollection = sAtlas, spriteId = index } } }).ToArray();
			return library;
		}

		static GameObject Touchable(GameObject parent, string name, Vector3 localPosition) {
			var touchable = Prefabs.Child(parent, name, typeof(BoxCollider), typeof(ITouchable));
			touchable.transform.localPosition = localPosition;
			touchable.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
			return touchable;
		}

		/// <summary>
		/// Builds the map scene and runs its start, its flag animations and its messages.
		/// </summary>
		void Map() {
			Application.loadedLevelName = Scenes.Map.ToString();
			sAtlas = new GameObject("Atlas").AddComponent<tk2dSpriteCollectionData>();
			sAtlas.spriteDefinitions = Enumerable.Range(0, 8).Select(index => new tk2dSpriteDefinition { name = "sprite" + index, boundsSize = new Vector3(32, 32, 0), untrimmedBoundsSize = new Vector3(32, 32, 0), texelSize = new Vector2(0.01f, 0.01f) }).ToArray();

			var root = new GameObject("MapView");
			root.SetActive(false);
			var camera = root.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 5f;
			mMapView = root.AddComponent<MapView>();
			GameObject slice = Prefabs.Child(root, "MapSlice", typeof(LayerSlice));
			slice.transform.localPosition = new Vector3(0, 0, 10);
			GameObject scrollingRoot = Prefabs.Child(slice, "ScrollingRoot", typeof(BoxCollider), typeof(ScrollingArea));
			scrollingRoot.GetComponent<BoxCollider>().size = new Vector3(100, 100, 0.1f);
			scrollingRoot.transform.localPosition = new Vector3(0, 0, 1);
			Prefabs.Set(mMapView, "_rootScrollingArea", scrollingRoot.GetComponent<ScrollingArea>());
			Prefabs.Set(mMapView, "_boundsOfMap", new Bounds(Vector3.zero, new Vector3(100, 100, 0)));

			int i = 0;
			foreach (LevelIdentification level in ChaptersDatabase.GetAllChapters().SelectMany(chapter => chapter.GetAllLevels())) {
				GameObject flag = Touchable(scrollingRoot, LevelNameProcessor.GetLevelShortcutName(level), new Vector3(-2f + 0.25f * (i % 16), -1.5f + 0.25f * (i / 16), -0.5f));
				i++;
				Prefabs.Set(flag.AddComponent<LevelShortcut>(), "_levelIdentification", level);
				GameObject sprite = Prefabs.Child(flag, "Flag", typeof(tk2dBaseSprite), typeof(tk2dSpriteAnimator));
				sprite.GetComponent<tk2dSpriteAnimator>().Library = Library(sprite, Enum.GetNames(typeof(FlagAnimations)));
			}
			mMine = MineElement(scrollingRoot);
			mGate = GateElement(scrollingRoot);
			root.SetActive(true);
			Engine.RunFrames(60 * 3, FRAME);
			// What the King says is typed out and answered OK, as the player would.
			for (GameObject top = LayerManager.Instance.GetCurrentTopLayer(); top != null && top.GetComponent<KingChatView>() != null; top = LayerManager.Instance.GetCurrentTopLayer()) {
				Engine.RunFrames(60 * 5, FRAME);
				sDelivered.Add("King: " + top.GetComponentInChildren<KingChat>().GetComponentInChildren<tk2dTextMesh>().text.Replace('\n', ' '));
				Touches.Press(top, Touches.Find(top, "OkButton"));
				Engine.RunFrames(60, FRAME);
			}
		}

		/// <summary>
		/// Mine 1, paying 20 diamonds each hour, with its balloon.
		/// </summary>
		static Mine MineElement(GameObject scrollingRoot) {
			GameObject mineObject = Touchable(scrollingRoot, "Mine_1", new Vector3(1f, 1f, -0.5f));
			mineObject.AddComponent<tk2dBaseSprite>();
			mineObject.AddComponent<tk2dSpriteAnimator>().Library = Library(mineObject, Enum.GetNames(typeof(MineAnimations)));
			var mine = mineObject.AddComponent<Mine>();
			Prefabs.Set(mine, "_identification", MINE);
			var generator = mineObject.AddComponent<CurrencyGenerator>();
			Prefabs.Set(generator, "_currencyToGenerate", TypeOfCurrencies.Diamonds.ToString());
			Prefabs.Set(generator, "_amountToGenerate", 20f);
			Prefabs.Set(generator, "_minutesToGenerate", 60);
			GameObject balloonObject = Prefabs.Child(mineObject, "MineBalloon");
			var balloon = balloonObject.AddComponent<MineBalloon>();
			Prefabs.Set(balloon, "_textMesh", Prefabs.Child(balloonObject, "Text").AddComponent<tk2dTextMesh>());
			Prefabs.Set(balloon, "_balloon01", Prefabs.Child(balloonObject, "Balloon01").AddComponent<tk2dBaseSprite>());
			Prefabs.Set(balloon, "_balloon02", Prefabs.Child(balloonObject, "Balloon02").AddComponent<tk2dBaseSprite>());
			Prefabs.Set(mine, "_mineBalloon", balloon);
			return mine;
		}

		/// <summary>
		/// Gate 2 with its padlock.
		/// </summary>
		static Gate GateElement(GameObject scrollingRoot) {
			GameObject gateObject = Touchable(scrollingRoot, "Gate_2", new Vector3(-1f, 1f, -0.5f));
			var gate = gateObject.AddComponent<Gate>();
			Prefabs.Set(gate, "_identification", GATE);
			GameObject padlock = Prefabs.Child(gateObject, "Padlock", typeof(tk2dBaseSprite), typeof(tk2dSpriteAnimator));
			padlock.GetComponent<tk2dSpriteAnimator>().Library = Library(padlock, Enum.GetNames(typeof(PadlockAnimations)));
			Prefabs.Set(gate, "_padlock", padlock.AddComponent<Padlock>());
			return gate;
		}

		LevelShortcut Flag(LevelIdentification level) {
			return mMapView[level];
		}

		static int ShownClip(LevelShortcut flag) {
			return flag.GetComponentInChildren<tk2dBaseSprite>().spriteId;
		}

		static MonetaryCurrencyType Diamonds() {
			return CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString());
		}

		#endregion

		[Fact]
		public void OnItsStartTheMapFocusesTheSavedFlagAndShowsEachLevelInItsSavedState() {
			var focused = new LevelIdentification(0, 0, 1);
			Game(() => {
				// A returning player's save: the first flag's appearance was played long ago.
				FlagAnimationSetter.Instance.ClearAllPendingAnimations();
				LevelStateManager.SetLevelState(LEVEL, LevelStates.Accomplished, NumberOfStars.Two);
				LevelStateManager.SetLevelState(focused, LevelStates.Available);
				SaveManager.SetFlagToFocus(focused);
			});

			Map();

			Assert.True(mMapView.HasStarted);
			Vector3 rootPosition = mMapView.transform.Find("MapSlice/ScrollingRoot").localPosition;
			Vector3 flagPosition = Flag(focused).transform.localPosition;
			Assert.Equal(-flagPosition.x, rootPosition.x, 3);
			Assert.Equal(-flagPosition.y, rootPosition.y, 3);
			Assert.Equal((int)FlagAnimations.Star2FlagAppearance, ShownClip(Flag(LEVEL)));
			Assert.Equal((int)FlagAnimations.AvailableFlagAppearance, ShownClip(Flag(focused)));
			Assert.True(Flag(focused).gameObject.activeSelf);
			Assert.False(Flag(new LevelIdentification(0, 0, 2)).gameObject.activeSelf);
			Assert.False(Flag(new LevelIdentification(0, 1, 0)).gameObject.activeSelf);
			// The first visit's introduction was told by the King.
			Assert.Equal(new[] { "King: " + LocalizationManager.GetText("KING", "FIRST_INTRODUCTION") }, sDelivered);
		}

		[Fact]
		public void ClickingAnAvailableFlagLoadsItsLevel() {
			Game();
			var loadingManager = new GameObject("LoadingManager").AddComponent<LoadingManager>();
			Object.DontDestroyOnLoad(loadingManager.gameObject);
			typeof(LoadingManager).GetField("_sInstance", ANY).SetValue(null, loadingManager);
			// As Main sets it (GameConstants.LOADING_FORCED_TIME, one second).
			LoadingManager.Initialize(LoadingView.Create, 1f);
			Map();

			Touches.Press(mMapView.gameObject, Flag(LEVEL).gameObject);
			Engine.RunFrames(60 * 3, FRAME);

			Assert.Equal(LevelNameProcessor.GetSceneNameOfLevel(LEVEL), Application.loadedLevelName);
			Assert.Equal(Scenes.Map.ToString(), LoadingManager.LastLoadedScene);
			Assert.True(mMapView == null);
			Assert.True(SaveManagerAdditions.BroadcastedFirstSessionClosedTheGameOrOpenedLevel());
		}

		[Fact]
		public void AFinishedLevelsActionsDeliverTheirMessagesOnTheMapInPriorityOrder() {
			const string LEVEL_ASSET = @"{
				""_ammunitionsQueue"": [ ""Prefabs/Ammunitions/RockAmmunition"" ],
				""_onLevelCompletedActions"": [
					{ ""$type"": ""peldador.NewToyWars.Serializables.Actions.OpenGroupAction"", ""_group"": { ""_chapterId"": 0, ""_groupId"": 1 } },
					{ ""$type"": ""peldador.MedievalToyWars.Serializables.Actions.SimpleMessageAction"", ""_localizedMessageSession"": ""KING"", ""_localizedMessageKey"": ""CAMPAIGN_0_6_0_UNLOCK"" },
					{ ""$type"": ""peldador.MedievalToyWars.Serializables.Actions.ShowReviewMessageAction"", ""_showNeverButton"": false } ] }";
			Game(() => SaveManagerAdditions.SetShowedIntroduction(true), Tuple.Create(Path.Combine("ScriptableObjects", "Levels", "0", "0", "0.json"), LEVEL_ASSET));
			Application.loadedLevelName = LevelNameProcessor.GetSceneNameOfLevel(LEVEL);
			// The level scene's controller, with its camera, walls, aim and cannon, and no enemy:
			// the level is won at its first frame.
			var level = new GameObject("Level", typeof(Camera), typeof(BoxCollider), typeof(BoxCollider), typeof(BoxCollider), typeof(BoxCollider), typeof(AimListener));
			level.SetActive(false);
			GameObject cannon = Prefabs.Child(level, "Cannon");
			Prefabs.Set(cannon.AddComponent<Cannon>(), "_turret", Prefabs.Child(cannon, "Turret").AddComponent<tk2dBaseSprite>());
			AmmunitionFactory.AmmunitionGenerator = PoolAmmunitionGenerator.Instance;
			level.AddComponent<BallisticLevelController>();
			// The interstitial waits for every other message of a level's finish.
			EconomyTests.Ads();
			var interstitial = new ShowInterstitialMessage();
			MapMessageCentral.Instance.Add(interstitial);

			level.SetActive(true);
			Engine.RunFrames(1, FRAME);
			Assert.True(UnlockAdvisor.IsPending);
			// Back to the map, as the level's map button loads it.
			Object.Destroy(level);
			Engine.RunFrames(1, FRAME);
			Map();

			// The opened group's first flag came out; then the messages, the review holding the rest.
			Assert.True(Flag(new LevelIdentification(0, 1, 0)).gameObject.activeSelf);
			Assert.Equal(new[] { "King: " + LocalizationManager.GetText("KING", "CAMPAIGN_0_6_0_UNLOCK") }, sDelivered);
			Assert.True(MapMessageCentral.Instance.ContainsAny(message => message == interstitial));
			PopupView review = LayerManager.Instance.GetCurrentTopLayer().GetComponent<PopupView>();
			Assert.NotNull(review);
			GameObject later = Touches.Find(review.gameObject, "Buttons0");
			Assert.Equal(LocalizationManager.GetText("INTERFACE", "LATER_TEXT").ToUpperInvariant(), later.GetComponent<PopupButton>().TextMesh.text);

			Touches.Press(review.gameObject, later);
			Engine.RunFrames(60 * 3, FRAME);

			Assert.True(SaveManagerAdditions.OfferedReviewInLevel(LEVEL));
			Assert.False(MapMessageCentral.Instance.HasMessages);
		}

		[Fact]
		public void AReadyMinePaysItsDiamondsAndRestartsItsTimer() {
			Game();
			Map();
			var generator = mMine.GetComponent<CurrencyGenerator>();
			MonetaryCurrencyType diamonds = Diamonds();
			float before = diamonds.GetValue();
			Assert.True(generator.CanProduceCurrency);
			Assert.True(mMine.transform.Find("MineBalloon/Balloon02").gameObject.activeSelf);

			Touches.Press(mMapView.gameObject, mMine.gameObject);

			Assert.Equal(before + 20f, diamonds.GetValue());
			Assert.False(generator.CanProduceCurrency);
			Assert.InRange(generator.RemainingSecondsToOpen.Value, 3590f, 3600f);
			Assert.True(mMine.transform.Find("MineBalloon/Balloon01").gameObject.activeSelf);
			Assert.Equal(1, SaveManagerAdditions.GetTotalMinesEverTouched());

			// A touch while the timer runs pays nothing.
			Touches.Press(mMapView.gameObject, mMine.gameObject);
			Assert.Equal(before + 20f, diamonds.GetValue());
		}

		[Fact]
		public void ACollectedMineSchedulesANotificationAtItsReadyTimeOnlyWhenNotificationsAreAllowed() {
			Game(() => SaveManagerAdditions.SetIsNotificationAllowed(true));
			Map();
			NativeToolkit.ClearAllLocalNotifications();
			NotificationsCentral.Initialize(new NativeToolkitNotificationsService());
			var generator = mMine.GetComponent<CurrencyGenerator>();

			Touches.Press(mMapView.gameObject, mMine.gameObject);

			LocalNotificationPayload notification = Assert.Single(NotificationsCentral.ScheduledLocalNotifications);
			Assert.Equal(generator.UnlockedDate.Value, notification.fireDate);
			Assert.Equal(60, NativeToolkit.ScheduledNotifications.Single().DelayInMinutes);
			Assert.Equal(LocalizationManager.GetText("KING", "MINE_LOCAL_NOTIFICATION_ANDROID"), notification.alertTitle);
			Assert.Contains(notification.alertBody, new[] { "MINE_LOCAL_NOTIFICATION_1", "MINE_LOCAL_NOTIFICATION_2" }.Select(key => LocalizationManager.GetText("KING", key)));
			Assert.Equal("ic_stat_icon_notification", notification.iconPath);
			Assert.Equal("ic_notification_large", notification.largeIconPath);

			// Ready again, collected with notifications not allowed: none more.
			SaveManagerAdditions.SetIsNotificationAllowed(false);
			SaveManager.SetLastTimeUsedCurrencyGenerator(MINE, Constants.CURRENCY_GENERATOR_EMPTY_LAST_TIME_USED);
			generator.Load();
			Touches.Press(mMapView.gameObject, mMine.gameObject);
			Assert.False(generator.CanProduceCurrency);
			Assert.Single(NotificationsCentral.ScheduledLocalNotifications);
		}

		[Fact]
		public void AnAdvertisedChapterBoughtWithGemsOpensItsGate() {
			Game(() => LevelStateManager.SetLevelState(new LevelIdentification(0, 5, 4), LevelStates.Accomplished, NumberOfStars.Three));
			var advertise = new AdvertiseChapterAction();
			Prefabs.Set(advertise, "_constraint", GATE_CONSTRAINT);
			Prefabs.Set(advertise, "_focusOnNextAvailableLevel", true);
			BaseMessage advert = Assert.Single(advertise.TryCreateMessage(new LevelIdentification(0, 5, 4), LevelFinishResult.Accomplish));
			Assert.Equal(GATE_CONSTRAINT, Assert.IsType<AdvertiseChapterMessage>(advert).LevelConstraint);
			MapMessageCentral.Instance.Add(advert);
			MonetaryCurrencyType diamonds = Diamonds();
			diamonds.AddValue(150f - diamonds.GetValue());
			bool bought = false;

			// UnlockCampaignGood's rule: the chapter's package bought with diamonds frees its group
			// (the web build's chapter card has no diamonds button, so the purchase is made here).
			ShoppingManagerExtensions.TryBuyItWithDiamonds(null, ChapterDataRetriever.GetChapterStoreAlias(GATE_CONSTRAINT), false, false, () => bought = true, () => { });
			Assert.True(bought);
			Assert.Equal(50f, diamonds.GetValue());
			Assert.True(SaveManager.IsGroupConstraintFree(GATE_CONSTRAINT));
			// The first durable purchase turns sales on; no sale is offered on this map.
			SaveManagerAdditions.SetCanShowSales(false);
			Map();

			Assert.False(mGate.transform.Find("Padlock").gameObject.activeSelf);
			Assert.False(MapElementAnimationSetter.Instance.HasAnimationPending(GATE));
			Assert.True(Flag(GATE_CONSTRAINT).gameObject.activeSelf);
			Assert.Equal(LevelStates.Available, LevelStateManager.GetLevelState(GATE_CONSTRAINT).LevelState);
			// The advert, bought meanwhile, was not shown.
			Assert.False(MapMessageCentral.Instance.HasMessages);
			Assert.Null(Object.FindObjectOfType<ChapterAdvertisingView>());
		}
	}
}
