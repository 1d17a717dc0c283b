using System;
using System.Linq;
using System.Reflection;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Databases;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Serializables.Actions;
using peldador.MedievalToyWars.Skins;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.Purchasing;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace peldador.Tests
{
	/// <summary>
	/// The smaller jobs: skins in the level, the review prompt, sound and mute, the map menu, the
	/// gnome's appearance rules and sales.
	/// </summary>
	public class FeatureTests : IDisposable
	{
		const float FRAME = 1f / 60f;
		const BindingFlags STATIC = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

		static readonly LevelIdentification LEVEL = new LevelIdentification(0, 0, 0);
		static readonly LevelIdentification OTHER_LEVEL = new LevelIdentification(0, 0, 1);

		// The databases keep their first instance for the process; the ones this test makes are
		// put back as they were afterwards, so a later start (StartTests runs Main) loads its own.
		static readonly Type[] DATABASES = { typeof(CurrenciesDatabase), typeof(ShopItemsDatabase), typeof(HatsDatabase), typeof(CannonsDatabase) };
		readonly object[] mDatabases = DATABASES.Select(database => database.GetField("_sInstance", STATIC).GetValue(null)).ToArray();
		bool mLayers;

		public void Dispose() {
			// The popups left open are closed, as the player would (see CloseLayers).
			if (mLayers) {
				TestScene.CloseLayers();
			}
			for (int i = 0; i < DATABASES.Length; i++) {
				DATABASES[i].GetField("_sInstance", STATIC).SetValue(null, mDatabases[i]);
			}
			typeof(MapMessageCentral).GetField("_sInstance", STATIC).SetValue(null, null);
			StoreReviewPage.Supported = true;
		}

		/// <summary>
		/// What Main sets going that these jobs use, on a fresh save.
		/// </summary>
		void Game() {
			TestScene.Fresh();
			mLayers = true;
			TestScene.Shop(true);
			TestPrefabs.PopupView();
			// Messages queued by other tests are not this save's.
			typeof(MapMessageCentral).GetField("_sInstance", STATIC).SetValue(null, null);
		}

		static string Text(string session, string key) {
			return LocalizationManager.GetText(session, key);
		}

		static GameObject Top() {
			return LayerManager.Instance.GetCurrentTopLayer();
		}

		static GameObject Find(GameObject layer, string name) {
			return layer.GetComponentsInChildren<Transform>(true).First(child => child.name == name).gameObject;
		}

		#region J28 Skins in the level

		static tk2dBaseSprite Hat() {
			var hat = new GameObject("Hat", typeof(tk2dBaseSprite), typeof(HatReceiver));
			return hat.GetComponent<tk2dBaseSprite>();
		}

		[Fact]
		public void TheEquippedHatAndCannonAreDrawnWithTheirSkinsSpritesInTheLevel() {
			Game();
			SkinCentral.SetActualHat("SARACEN");
			SkinCentral.SetActualCannon("PRUSSIAN");

			tk2dBaseSprite hat = Hat();
			// The cannon as the level scene holds it: its base sprite, its turret, the receiver.
			var cannonObject = new GameObject("Cannon");
			cannonObject.SetActive(false);
			var turret = TestPrefabs.Child(cannonObject, "Turret").AddComponent<tk2dBaseSprite>();
			turret.transform.localPosition = new Vector3(0.3f, 0.2f, -0.01f);
			var cannonBase = TestPrefabs.Child(cannonObject, "Base").AddComponent<tk2dBaseSprite>();
			TestPrefabs.Set(cannonObject.AddComponent<Cannon>(), "_turret", turret);
			var receiver = cannonObject.AddComponent<CannonSkinReceiver>();
			TestPrefabs.Set(receiver, "_base", cannonBase);
			TestPrefabs.Set(receiver, "_turretTransform", turret.transform);
			cannonObject.SetActive(true);
			Engine.RunFrames(1, FRAME);

			Assert.Equal(2, hat.spriteId);
			Assert.Equal(3, cannonBase.spriteId);
			// The shipped skins give no offsets: the turret goes to the origin and keeps its depth.
			Assert.Equal(new Vector3(0f, 0f, -0.01f), turret.transform.localPosition);
		}

		[Fact]
		public void AHatSavedUnderANameTheDatabaseNoLongerHasIsDrawnAsTheNormalHat() {
			Game();
			SkinCentral.SetActualHat("SARACEN");
			PersistenceBridge.PersistenceManager.SetString("ActualHat", "REMOVED_HAT");

			Assert.Equal(0, Hat().spriteId);
			// An unknown name is not equipped: the hat in use stays.
			SkinCentral.SetActualHat("UNKNOWN");
			Assert.Equal("NORMAL", SkinCentral.GetActualHat());
		}

		#endregion

		#region J18 Review prompt

		static void DeliverReviewAfterWinning(LevelIdentification level) {
			new ShowReviewMessageAction().Run(level, LevelFinishResult.Accomplish);
			MapMessageCentral.Instance.DeliverAllMessagesAndClear();
			Engine.RunFrames(3, FRAME);
		}

		static void PressPopupButton(int index) {
			GameObject popup = Top();
			TestPrefabs.Press(popup, Find(popup, "PopupButton" + index));
			Engine.RunFrames(60, FRAME);
		}

		static bool IsReviewText(string text) {
			return Enumerable.Range(1, 10).Any(n => LocalizationManager.ContainsKey("KING", "REVIEW_TEXT_" + n) && Text("KING", "REVIEW_TEXT_" + n) == text);
		}

		[Fact]
		public void SureOnTheReviewPromptAfterALevelOpensTheReviewPageDropsTheInterstitialAndStopsTheOffers() {
			Game();
			int opened = StoreReviewPage.TimesOpened;
			var interstitial = new ShowInterstitialMessage();
			MapMessageCentral.Instance.Add(interstitial);

			DeliverReviewAfterWinning(LEVEL);
			PopupView popup = Top().GetComponent<PopupView>();
			Assert.True(IsReviewText(popup.Text));
			Assert.Equal(new[] { "NEVER_TEXT", "LATER_TEXT", "SURE_TEXT" }.Select(key => Text("INTERFACE", key).ToUpperInvariant()),
				Enumerable.Range(0, 3).Select(i => Find(popup.gameObject, "PopupButton" + i).GetComponent<PopupButton>().TextMesh.text));
			// The interstitial waits behind the prompt.
			Assert.True(MapMessageCentral.Instance.ContainsAny(message => message == interstitial));

			PressPopupButton(2);

			Assert.Equal(opened + 1, StoreReviewPage.TimesOpened);
			Assert.Null(Top());
			Assert.False(MapMessageCentral.Instance.HasMessages);
			Assert.True(SaveManagerAdditions.ShouldNeverOfferReview());
			new ShowReviewMessageAction().Run(OTHER_LEVEL, LevelFinishResult.Accomplish);
			Assert.False(MapMessageCentral.Instance.HasMessages);
		}

		[Fact]
		public void LaterOnTheReviewPromptOnlyMarksThatLevelAndOtherLevelsStillOfferIt() {
			Game();
			int opened = StoreReviewPage.TimesOpened;
			DeliverReviewAfterWinning(LEVEL);

			PressPopupButton(1);

			Assert.Equal(opened, StoreReviewPage.TimesOpened);
			Assert.Null(Top());
			Assert.False(SaveManagerAdditions.ShouldNeverOfferReview());
			Assert.True(SaveManagerAdditions.OfferedReviewInLevel(LEVEL));
			new ShowReviewMessageAction().Run(LEVEL, LevelFinishResult.Accomplish);
			Assert.False(MapMessageCentral.Instance.HasMessages);
			new ShowReviewMessageAction().Run(OTHER_LEVEL, LevelFinishResult.Accomplish);
			Assert.True(MapMessageCentral.Instance.HasMessages);
		}

		[Fact]
		public void TheReviewPromptIsNotQueuedForAReplayedLevelNorShownWhereTheStoreTakesNoReviews() {
			Game();
			new ShowReviewMessageAction().Run(LEVEL, LevelFinishResult.DidntNeedToUpgrade);
			Assert.False(MapMessageCentral.Instance.HasMessages);

			StoreReviewPage.Supported = false;
			DeliverReviewAfterWinning(LEVEL);
			Assert.Null(Top());
			Assert.False(MapMessageCentral.Instance.HasMessages);
		}

		[Fact]
		public void TheMapsReviewButtonOpensTheDialogAndSureHidesItForGood() {
			Game();
			SaveManagerAdditions.SetNeedsToShowReviewButton(true);
			SaveManagerAdditions.SetNeedsToInstructReviewButton(true);
			int opened = StoreReviewPage.TimesOpened;
			GameObject map = GuiMap();
			GameObject reviewButton = Find(map, "ReviewButton");
			GameObject badge = Find(map, "ReviewNotificationIcon");
			Assert.True(reviewButton.activeSelf);
			Assert.True(badge.activeSelf);

			TestPrefabs.Press(map, reviewButton);
			Engine.RunFrames(30, FRAME);
			PopupView popup = Top().GetComponent<PopupView>();
			Assert.True(IsReviewText(popup.Text));
			Assert.False(badge.activeSelf);
			Assert.False(SaveManagerAdditions.NeedsToInstructReviewButton());
			PressPopupButton(1);

			Assert.Equal(opened + 1, StoreReviewPage.TimesOpened);
			Assert.False(reviewButton.activeSelf);
			Assert.True(SaveManagerAdditions.ShouldNeverOfferReview());
			Assert.Same(map, Top());
		}

		#endregion

		#region J20 Sound and mute

		// A new SoundManager's music volume, read by SoundController when the manager starts.
		internal const float STARTING_VOLUME = 1f;

		/// <summary>
		/// SoundController's subscription as Main makes it, once, on a new SoundManager (the
		/// process's first was destroyed with its scene).
		/// </summary>
		internal static void Sound() {
			typeof(SoundManager).GetField("OnInitialized", STATIC).SetValue(null, null);
			// A lock another test's view kept (a view left standing) is not this game's, nor is the
			// fade it leaves going.
			SoundController.RemoveAllLowerLocks();
			FieldInfo fade = typeof(SoundController).GetField("sCurrentVolumeFadeOperation", STATIC);
			fade.SetValue(null, Enum.ToObject(fade.FieldType, 0));
			SoundController.Initialize();
			SoundManager manager = SoundManager.Instance;
			Engine.RunFrames(120, FRAME);
		}

		[Fact]
		public void ThePauseViewLowersTheMusicWhileItStandsAndItsMuteButtonTogglesAndSavesTheMute() {
			Game();
			SaveManager.SetIsMuted(true);
			Sound();
			Assert.True(SoundController.IsMuted());
			Assert.Equal(0.9f, SoundManager.GetVolumeMusic());
			TestPrefabs.PauseView();
			GameObject pause = ViewLoader.Instance.LoadView(ViewsNames.PauseView);
			LayerManager.Instance.AddLayerOnTop(pause, true);
			tk2dBaseSprite icon = Find(pause, "MuteButton").GetComponent<tk2dBaseSprite>();
			Assert.Equal(34, icon.spriteId);

			// 0.5 a second down to the 0.1 floor.
			Engine.RunFrames(150, FRAME);
			Assert.Equal(0.1f, SoundManager.GetVolumeMusic());
			Assert.Contains("sfx-slide-in", SoundManager.PlayedSFX);

			TestPrefabs.Press(pause, Find(pause, "MuteButton"));
			Assert.False(SoundManager.IsMuted());
			Assert.False(SaveManager.IsMuted());
			Assert.Equal(32, icon.spriteId);
			TestPrefabs.Press(pause, Find(pause, "MuteButton"));
			Assert.True(SoundManager.IsMuted());
			Assert.True(SaveManager.IsMuted());
			Assert.Equal(34, icon.spriteId);

			TestPrefabs.Press(pause, Find(pause, "PlayButton"));
			Engine.RunFrames(150, FRAME);
			Assert.False(LayerManager.Instance.IsLayerAdded(pause));
			// Back up to the volume the manager had before the game set 0.9 (SoundController's
			// comment: an Increase fade returns to the starting volume).
			Assert.Equal(STARTING_VOLUME, SoundManager.GetVolumeMusic());
			Assert.Equal("sfx-slide-out", SoundManager.PlayedSFX.Last());
		}

		[Fact]
		public void TheMusicComesBackOnlyWhenTheLastVolumeLockIsGiven() {
			Game();
			Sound();

			SoundController.AddLowerVolumeLock();
			SoundController.AddLowerVolumeLock();
			Engine.RunFrames(150, FRAME);
			SoundController.RemoveLowerVolumeLock();
			Engine.RunFrames(150, FRAME);
			Assert.Equal(0.1f, SoundManager.GetVolumeMusic());

			SoundController.RemoveLowerVolumeLock();
			Engine.RunFrames(150, FRAME);
			Assert.Equal(STARTING_VOLUME, SoundManager.GetVolumeMusic());
		}

		[Fact]
		public void ATemporaryMuteLeavesThePlayersSavedChoice() {
			Game();
			Sound();
			Assert.False(SoundController.IsMuted());

			SoundController.Mute(true, false);

			Assert.True(SoundController.IsMuted());
			Assert.False(SaveManager.IsMuted());
		}

		#endregion

		#region J26 Map menu

		static CurrencyCounter Counter(GameObject parent, string name) {
			GameObject counterObject = TestPrefabs.Child(parent, name);
			var counter = counterObject.AddComponent<CurrencyCounter>();
			TestPrefabs.Set(counter, "_marqueeBehaviour", counterObject.AddComponent<MarqueeBehaviour>());
			TestPrefabs.Set(counter, "_quantityCounter", counterObject.AddComponent<tk2dTextMesh>());
			TestPrefabs.Set(counter, "_currencyIcon", TestPrefabs.Child(counterObject, "Icon").AddComponent<tk2dBaseSprite>());
			TestPrefabs.Set(counter, "_currency", TypeOfCurrencies.Diamonds);
			return counter;
		}

		/// <summary>
		/// The map's HUD layer as its prefab holds it, added on top.
		/// </summary>
		static GameObject GuiMap() {
			GuiMapView view;
			GameObject slice;
			GameObject root = TestPrefabs.Layer(out view, out slice);
			TestPrefabs.Set(view, "_upperSlice", slice.GetComponent<LayerSlice>());
			TestPrefabs.Set(view, "_settingsButton", TestPrefabs.Button(slice, "SettingsButton", new Vector3(-1.4f, 0.7f, 0f)));
			TestPrefabs.Set(view, "_hotsiteButton", TestPrefabs.Button(slice, "HotsiteButton", new Vector3(-1.4f, -0.7f, 0f)));
			GameObject review = TestPrefabs.Button(slice, "ReviewButton", new Vector3(0f, -0.7f, 0f));
			TestPrefabs.Set(view, "_reviewButton", review);
			TestPrefabs.Set(view, "_reviewNotificationIcon", TestPrefabs.Child(review, "ReviewNotificationIcon").AddComponent<NotificationIcon>());
			GameObject store = TestPrefabs.Button(slice, "StoreButton", new Vector3(1.4f, -0.7f, 0f));
			TestPrefabs.Set(view, "_storeButton", store);
			TestPrefabs.Set(view, "_storeButtonAnchor", store.AddComponent<AnchoredPositioningBehaviour>());
			TestPrefabs.Set(view, "_cheatButton", TestPrefabs.Button(slice, "CheatButton", new Vector3(1.4f, 0.7f, 0f)));
			GameObject diamonds = TestPrefabs.Child(slice, "Diamonds");
			TestPrefabs.Set(view, "_diamondsAnchor", diamonds.AddComponent<AnchoredPositioningBehaviour>());
			TestPrefabs.Set(view, "_diamondsCurrencyCounter", Counter(diamonds, "DiamondsCounter"));
			TestPrefabs.Set(view, "_amethystsCurrencyCounter", Counter(slice, "AmethystsCounter"));
			TestPrefabs.Set(view, "_moreDiamondsButton", TestPrefabs.Child(diamonds, "MoreDiamondsButton"));
			TestPrefabs.Set(view, "_diamondIcon", TestPrefabs.Child(diamonds, "DiamondIcon"));
			TestPrefabs.Register(root, ViewsNames.GuiMapView);

			SettingsView settings;
			GameObject settingsSlice;
			GameObject settingsRoot = TestPrefabs.Layer(out settings, out settingsSlice);
			TestPrefabs.Set(settings, "_closeButton", TestPrefabs.Button(settingsSlice, "SettingsCloseButton", new Vector3(1.4f, 0.7f, 0f)));
			TestPrefabs.Set(settings, "_creditsButton", TestPrefabs.Button(settingsSlice, "CreditsButton", new Vector3(0f, -0.7f, 0f)));
			GameObject mute = TestPrefabs.Button(settingsSlice, "MuteButton", new Vector3(-0.6f, 0f, 0f));
			TestPrefabs.Set(settings, "_muteButton", mute.AddComponent<MuteButton>());
			TestPrefabs.Set(mute.GetComponent<MuteButton>(), "_icon", mute.AddComponent<tk2dBaseSprite>());
			GameObject notification = TestPrefabs.Button(settingsSlice, "NotificationButton", new Vector3(0.6f, 0f, 0f));
			TestPrefabs.Set(settings, "_notificationButton", notification.AddComponent<NotificationButton>());
			TestPrefabs.Set(notification.GetComponent<NotificationButton>(), "_icon", notification.AddComponent<tk2dBaseSprite>());
			TestPrefabs.Register(settingsRoot, ViewsNames.SettingsView);

			CreditsView credits;
			GameObject creditsSlice;
			GameObject creditsRoot = TestPrefabs.Layer(out credits, out creditsSlice);
			TestPrefabs.Set(credits, "_closeButton", TestPrefabs.Button(creditsSlice, "CreditsCloseButton", new Vector3(1.4f, 0.7f, 0f)));
			TestPrefabs.Set(credits, "_languageLine1", TestPrefabs.Child(creditsSlice, "LanguageLine1").AddComponent<tk2dTextMesh>());
			TestPrefabs.Set(credits, "_languageLine2", TestPrefabs.Child(creditsSlice, "LanguageLine2").AddComponent<tk2dTextMesh>());
			TestPrefabs.Set(credits, "_publishedText", TestPrefabs.Child(creditsSlice, "PublishedText"));
			MultiplePositionsSetter positions = creditsSlice.AddComponent<MultiplePositionsSetter>();
			TestPrefabs.Set(positions, "_groups", new MultiplePositionsSetter.PositionsGroup[0]);
			TestPrefabs.Set(credits, "_developedAndPublishedPositionSetter", positions);
			TestPrefabs.Register(creditsRoot, ViewsNames.CreditsView);

			GameObject map = ViewLoader.Instance.LoadView(ViewsNames.GuiMapView);
			LayerManager.Instance.AddLayerOnTop(map, true);
			Engine.RunFrames(30, FRAME);
			return map;
		}

		[Fact]
		public void TheMapMenuOpensTheSettingsAndTheHotsiteAndHidesTheCheatAndTheReviewButton() {
			Game();
			GameObject map = GuiMap();
			Assert.False(Find(map, "CheatButton").activeSelf);
			Assert.False(Find(map, "MoreDiamondsButton").activeSelf);
			Assert.False(Find(map, "AmethystsCounter").activeSelf);
			// No level asked for the review button yet.
			Assert.False(Find(map, "ReviewButton").activeSelf);

			string output = TestScene.Capture(() => TestPrefabs.Press(map, Find(map, "HotsiteButton")));
			Assert.Contains("Application.OpenURL: http://hotsite.example", output);

			TestPrefabs.Press(map, Find(map, "SettingsButton"));
			Engine.RunFrames(30, FRAME);
			Assert.NotNull(Top().GetComponent<SettingsView>());
		}

		[Fact]
		public void TheSettingsMuteAndSaveTheMuteAndOpenTheCredits() {
			Game();
			Sound();
			Assert.False(SoundController.IsMuted());
			GameObject map = GuiMap();
			TestPrefabs.Press(map, Find(map, "SettingsButton"));
			Engine.RunFrames(30, FRAME);
			GameObject settings = Top();
			tk2dBaseSprite icon = Find(settings, "MuteButton").GetComponent<tk2dBaseSprite>();
			Assert.Equal(32, icon.spriteId);

			TestPrefabs.Press(settings, Find(settings, "MuteButton"));
			Assert.True(SoundController.IsMuted());
			Assert.True(SaveManager.IsMuted());
			Assert.Equal(34, icon.spriteId);

			TestPrefabs.Press(settings, Find(settings, "CreditsButton"));
			Engine.RunFrames(30, FRAME);
			GameObject credits = Top();
			Assert.NotNull(credits.GetComponent<CreditsView>());
			Assert.False(Find(credits, "PublishedText").activeSelf);
			TestPrefabs.Press(credits, Find(credits, "CreditsCloseButton"));
			Engine.RunFrames(60, FRAME);
			Assert.Same(settings, Top());

			TestPrefabs.Press(settings, Find(settings, "SettingsCloseButton"));
			Engine.RunFrames(60, FRAME);
			Assert.Same(map, Top());
		}

		[Fact]
		public void EscapeOnTheMapAsksBeforeQuittingAndNoKeepsTheGameRunning() {
			Game();
			GameObject map = GuiMap();

			Input.SetKey(KeyCode.Escape, true);
			Engine.RunFrames(1, FRAME);
			Input.SetKey(KeyCode.Escape, false);
			Engine.RunFrames(30, FRAME);
			PopupView popup = Top().GetComponent<PopupView>();
			Assert.Equal(Text("INTERFACE", "EXIT_CONFIRMATION_MESSAGE"), popup.Text);

			PressPopupButton(0);
			Assert.False(Engine.QuitRequested);
			Assert.Same(map, Top());

			Input.SetKey(KeyCode.Escape, true);
			Engine.RunFrames(1, FRAME);
			Input.SetKey(KeyCode.Escape, false);
			Engine.RunFrames(30, FRAME);
			GameObject confirmation = Top();
			TestPrefabs.Press(confirmation, Find(confirmation, "PopupButton1"));
			Assert.True(Engine.QuitRequested);
		}

		#endregion

		#region J25 Gnome appearance

		static void GnomeNeverAppeared() {
			typeof(GnomeAppearanceManager).GetField("sLastTimeAppeared", STATIC).SetValue(null, null);
			typeof(GnomeAppearanceManager).GetField("sCooldownInSeconds", STATIC).SetValue(null, 0L);
			GnomeAppearanceManager.Reset();
		}

		static void GnomeAppearedSecondsAgo(double seconds) {
			typeof(GnomeAppearanceManager).GetField("sLastTimeAppeared", STATIC).SetValue(null, (DateTime?)DateTime.Now.AddSeconds(-seconds));
		}

		[Fact]
		public void AGnomeAppearsAboutOnceInTenTriesOutsideItsCooldown() {
			Game();
			int appeared = 0;
			for (int i = 0; i < 2000; i++) {
				GnomeNeverAppeared();
				if (GnomeAppearanceManager.CanAppear()) {
					appeared++;
				}
			}
			Assert.InRange(appeared, 140, 260);
		}

		[Fact]
		public void AfterAnAppearanceNoGnomeComesForAMinuteAndAfterAKillForFiveHours() {
			Game();
			GnomeNeverAppeared();
			int tries = 0;
			while (!GnomeAppearanceManager.CanAppear()) {
				Assert.InRange(++tries, 0, 500);
			}
			Assert.True(GnomeAppearanceManager.SpawnedGnomeInThisPlayThrough());
			Assert.Equal(60L, SaveManagerAdditions.GetGnomeCooldownTimeInSeconds());
			Assert.NotEqual(0L, SaveManagerAdditions.GetGnomeLastTimeShown());
			Assert.DoesNotContain(true, Enumerable.Range(0, 200).Select(i => GnomeAppearanceManager.CanAppear()));

			GnomeAppearedSecondsAgo(61);
			Assert.False(GnomeAppearanceManager.IsInCooldown());

			GnomeAppearanceManager.SetOnKillCooldown();
			Assert.Equal(18000L, SaveManagerAdditions.GetGnomeCooldownTimeInSeconds());
			GnomeAppearedSecondsAgo(17990);
			Assert.DoesNotContain(true, Enumerable.Range(0, 200).Select(i => GnomeAppearanceManager.CanAppear()));
			GnomeAppearedSecondsAgo(18010);
			Assert.False(GnomeAppearanceManager.IsInCooldown());

			// A new play-through forgets the gnome, not its cooldown.
			GnomeAppearanceManager.Reset();
			Assert.False(GnomeAppearanceManager.SpawnedGnomeInThisPlayThrough());
			GnomeAppearedSecondsAgo(10);
			Assert.True(GnomeAppearanceManager.IsInCooldown());
		}

		#endregion
	}
}
