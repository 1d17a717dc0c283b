/*
 * Exercises the game's smaller features by driving real views through a shared test harness:
 * Game() prepares a fresh save, the shop and the prefabs, then each test presses buttons through
 * Touches, advances time with Engine.RunFrames and checks views, sprites and saved flags. Static
 * singletons that outlive a test are reset through reflection before use: database instances,
 * MapMessageCentral, SoundManager's OnInitialized event, SoundController's fade and
 * GnomeAppearanceManager's timers. xUnit makes a new instance for each test and calls Dispose
 * after it, so the capture in the field initializer and the restore in Dispose bracket every test.
 * Game() must run before Sound() or GuiMap(), which rely on its scene and layers.
 */
using System;
using System.Linq;
using System.Reflection;
using peldador.Player;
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
	/// The smaller jobs: skins in the level, the review prompt, sound and mute, the map menu and the
	/// gnome's appearance rules.
	/// </summary>
	public class FeatureTests : IDisposable
	{
		/// <summary>
		/// One simulated frame at 60 fps, so RunFrames(60, FRAME) advances one second and
		/// RunFrames(150, FRAME) advances 2.5 seconds.
		/// </summary>
		const float FRAME = 1f / 60f;
		/// <summary>
		/// Reaches static fields whatever their visibility; every reflection reset in this class
		/// uses it.
		/// </summary>
		const BindingFlags STATIC = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

		/// <summary>
		/// The two levels differ only in their last index, so the review tests can show that a mark
		/// set on one level leaves the other unmarked.
		/// </summary>
		static readonly LevelIdentification LEVEL = new LevelIdentification(0, 0, 0);
		static readonly LevelIdentification OTHER_LEVEL = new LevelIdentification(0, 0, 1);

		// The databases keep their first instance for the process; the ones this test makes are
		// put back as they were afterwards, so a later start (StartTests runs Main) loads its own.
		static readonly Type[] DATABASES = { typeof(CurrenciesDatabase), typeof(ShopItemsDatabase), typeof(HatsDatabase), typeof(CannonsDatabase) };
		/// <summary>
		/// Runs when the instance is built, before the test body calls Game(), so it holds the
		/// database instances that existed before this test; the order matches DATABASES index for
		/// index.
		/// </summary>
		readonly object[] mDatabases = DATABASES.Select(database => database.GetField("_sInstance", STATIC).GetValue(null)).ToArray();
		/// <summary>
		/// Set only once Game() has begun, so Dispose closes layers only for tests that opened a
		/// scene.
		/// </summary>
		bool mLayers;

		public void Dispose() {
			// The popups left open are closed, as the player would (see CloseLayers).
			if (mLayers) {
				TestScene.CloseLayers();
			}
			// Puts each captured instance back under the type at the same index, including a null
			// one, so the next start builds its own.
			for (int i = 0; i < DATABASES.Length; i++) {
				DATABASES[i].GetField("_sInstance", STATIC).SetValue(null, mDatabases[i]);
			}
			typeof(MapMessageCentral).GetField("_sInstance", STATIC).SetValue(null, null);
			// One review test sets this to false; resetting it here keeps that test from affecting
			// later ones.
			StoreReviewPage.Supported = true;
		}

		/// <summary>
		/// What Main sets going that these jobs use, on a fresh save.
		/// </summary>
		void Game() {
			TestScene.Fresh();
			// Set right after Fresh, so Dispose still closes the layers if Shop or Register
			// throws.
			mLayers = true;
			TestScene.Shop(true);
			Prefabs.Register();
			// Messages queued by other tests are not this save's.
			typeof(MapMessageCentral).GetField("_sInstance", STATIC).SetValue(null, null);
		}

		static string Text(string session, string key) {
			return LocalizationManager.GetText(session, key);
		}

		static GameObject Top() {
			return LayerManager.Instance.GetCurrentTopLayer();
		}

		#region Skins in the level

		static tk2dBaseSprite Hat() {
			// The HatReceiver sits beside the sprite, and the tests read spriteId to see which hat
			// the receiver applied.
			return new GameObject("Hat", typeof(tk2dBaseSprite), typeof(HatReceiver)).GetComponent<tk2dBaseSprite>();
		}

		[Fact]
		public void TheEquippedHatAndCannonAreDrawnWithTheirSkinsSpritesInTheLevel() {
			Game();
			SkinCentral.SetActualHat("SARACEN");
			SkinCentral.SetActualCannon("PRUSSIAN");

			tk2dBaseSprite hat = Hat();
			// The cannon as the level scene holds it: its base sprite, its turret, the receiver.
			var cannonObject = new GameObject("Cannon");
			// The object is inactive while it is wired, and Unity does not wake components added
			// to an inactive object. The private fields set through Prefabs.Set are therefore in
			// place before the receiver starts at SetActive(true).
			cannonObject.SetActive(false);
			var turret = Prefabs.Child(cannonObject, "Turret").AddComponent<tk2dBaseSprite>();
			// The turret starts off the origin with a z of -0.01, so the later assert shows that x
			// and y are replaced while the depth is kept.
			turret.transform.localPosition = new Vector3(0.3f, 0.2f, -0.01f);
			var cannonBase = Prefabs.Child(cannonObject, "Base").AddComponent<tk2dBaseSprite>();
			Prefabs.Set(cannonObject.AddComponent<Cannon>(), "_turret", turret);
			var receiver = cannonObject.AddComponent<CannonSkinReceiver>();
			Prefabs.Set(receiver, "_base", cannonBase);
			Prefabs.Set(receiver, "_turretTransform", turret.transform);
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
			// Writes a name straight into persistence, bypassing SetActualHat's check, which is
			// how a save can hold a hat the database lacks.
			PersistenceBridge.PersistenceManager.SetString("ActualHat", "REMOVED_HAT");

			Assert.Equal(0, Hat().spriteId);
			// An unknown name is not equipped: the hat in use stays.
			SkinCentral.SetActualHat("UNKNOWN");
			Assert.Equal("NORMAL", SkinCentral.GetActualHat());
		}

		#endregion

		#region Review prompt

		/// <summary>
		/// A win queues the review message, delivery opens the prompt, and three frames let the
		/// popup come up.
		/// </summary>
		static void DeliverReviewAfterWinning(LevelIdentification level) {
			new ShowReviewMessageAction().Run(level, LevelFinishResult.Accomplish);
			MapMessageCentral.Instance.DeliverAllMessagesAndClear();
			Engine.RunFrames(3, FRAME);
		}

		static void PressPopupButton(int index) {
			GameObject popup = Top();
			// Popup buttons are named Buttons0, Buttons1 and so on. The 60 frames give the popup a
			// full second to finish closing before the caller checks Top().
			Touches.Press(popup, Touches.Find(popup, "Buttons" + index));
			Engine.RunFrames(60, FRAME);
		}

		static bool IsReviewText(string text) {
			// The prompt can use any of ten numbered texts. ContainsKey guards each lookup, so
			// numbers missing from the localization are skipped rather than compared.
			return Enumerable.Range(1, 10).Any(n => LocalizationManager.ContainsKey("KING", "REVIEW_TEXT_" + n) && Text("KING", "REVIEW_TEXT_" + n) == text);
		}

		[Fact]
		public void SureOnTheReviewPromptAfterALevelOpensTheReviewPageDropsTheInterstitialAndStopsTheOffers() {
			Game();
			// TimesOpened accumulates across tests, so each test compares against its own
			// snapshot.
			int opened = StoreReviewPage.TimesOpened;
			var interstitial = new ShowInterstitialMessage();
			MapMessageCentral.Instance.Add(interstitial);

			DeliverReviewAfterWinning(LEVEL);
			PopupView popup = Top().GetComponent<PopupView>();
			Assert.True(IsReviewText(popup.Text));
			// Buttons 0 to 2 carry the NEVER, LATER and SURE texts, upper-cased.
			Assert.Equal(new[] { "NEVER_TEXT", "LATER_TEXT", "SURE_TEXT" }.Select(key => Text("INTERFACE", key).ToUpperInvariant()),
				Enumerable.Range(0, 3).Select(i => Touches.Find(popup.gameObject, "Buttons" + i).GetComponent<PopupButton>().TextMesh.text));
			// The interstitial waits behind the prompt.
			Assert.True(MapMessageCentral.Instance.ContainsAny(message => message == interstitial));

			PressPopupButton(2);

			Assert.Equal(opened + 1, StoreReviewPage.TimesOpened);
			Assert.Null(Top());
			Assert.False(MapMessageCentral.Instance.HasMessages);
			Assert.True(SaveManagerAdditions.ShouldNeverOfferReview());
			// After Sure, a win on a different level queues nothing, which shows that the never
			// flag is global.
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
			// Later marks only LEVEL: a win there queues nothing, while a win on OTHER_LEVEL still
			// queues the prompt.
			new ShowReviewMessageAction().Run(LEVEL, LevelFinishResult.Accomplish);
			Assert.False(MapMessageCentral.Instance.HasMessages);
			new ShowReviewMessageAction().Run(OTHER_LEVEL, LevelFinishResult.Accomplish);
			Assert.True(MapMessageCentral.Instance.HasMessages);
		}

		[Fact]
		public void TheReviewPromptIsNotQueuedForAReplayedLevelNorShownWhereTheStoreTakesNoReviews() {
			Game();
			// A result other than Accomplish queues no review message.
			new ShowReviewMessageAction().Run(LEVEL, LevelFinishResult.DidntNeedToUpgrade);
			Assert.False(MapMessageCentral.Instance.HasMessages);

			StoreReviewPage.Supported = false;
			// With the store unsupported, delivery still empties the queue but opens no popup.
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
			GameObject reviewButton = Touches.Find(map, "ReviewButton");
			GameObject badge = Touches.Find(map, "ReviewNotificationIcon");
			Assert.True(reviewButton.activeSelf);
			Assert.True(badge.activeSelf);

			Touches.Press(map, reviewButton);
			Engine.RunFrames(30, FRAME);
			PopupView popup = Top().GetComponent<PopupView>();
			Assert.True(IsReviewText(popup.Text));
			// Opening the dialog from the map clears both the badge and its saved instruct flag
			// before any button is pressed.
			Assert.False(badge.activeSelf);
			Assert.False(SaveManagerAdditions.NeedsToInstructReviewButton());
			PressPopupButton(1);

			Assert.Equal(opened + 1, StoreReviewPage.TimesOpened);
			Assert.False(reviewButton.activeSelf);
			Assert.True(SaveManagerAdditions.ShouldNeverOfferReview());
			// The review page opening leaves the map as the top layer, with no popup above it.
			Assert.Same(map, Top());
		}

		#endregion

		#region Sound and mute

		// The music volume SoundController sets when the manager starts (not the manager's own 1),
		// which a fade up returns to.
		internal const float STARTING_VOLUME = 0.9f;

		/// <summary>
		/// SoundController's subscription as Main makes it, once, on a new SoundManager (the
		/// process's first was destroyed with its scene).
		/// </summary>
		internal static void Sound() {
			// Clearing the event before Initialize leaves exactly one subscription on the new
			// manager instead of handlers stacked by earlier tests.
			typeof(SoundManager).GetField("OnInitialized", STATIC).SetValue(null, null);
			// A lock another test's view kept (a view left standing) is not this game's, nor is the
			// fade it leaves going.
			SoundController.RemoveAllLowerLocks();
			FieldInfo fade = typeof(SoundController).GetField("sCurrentVolumeFadeOperation", STATIC);
			// The fade field's enum type is not named here, so Enum.ToObject sets it to that
			// enum's zero member.
			fade.SetValue(null, Enum.ToObject(fade.FieldType, 0));
			SoundController.Initialize();
			SoundManager manager = SoundManager.Instance;
			// 120 frames, two seconds, let the controller reach its starting volume.
			Engine.RunFrames(120, FRAME);
		}

		[Fact]
		public void ThePauseViewLowersTheMusicWhileItStandsAndItsMuteButtonTogglesAndSavesTheMute() {
			Game();
			SaveManager.SetIsMuted(true);
			Sound();
			Assert.True(SoundController.IsMuted());
			// Muting does not change the music volume the manager reports; it stays at the
			// starting 0.9.
			Assert.Equal(0.9f, SoundManager.GetVolumeMusic());
			GameObject pause = ViewLoader.Instance.LoadView(ViewsNames.PauseView);
			LayerManager.Instance.AddLayerOnTop(pause, true);
			tk2dBaseSprite icon = Touches.Find(pause, "MuteButton").GetComponentInChildren<tk2dBaseSprite>();
			Assert.Equal(34, icon.spriteId);

			// 0.5 a second down to the 0.1 floor.
			Engine.RunFrames(150, FRAME);
			// 150 frames are 2.5 seconds; falling 0.8 from 0.9 at 0.5 a second takes 1.6 seconds,
			// so the volume has settled on the floor.
			Assert.Equal(0.1f, SoundManager.GetVolumeMusic());
			Assert.Contains("sfx-slide-in", SoundManager.PlayedSFX);

			// Each press flips both the live mute and the saved one, and the icon switches between
			// the two sprite ids checked above.
			Touches.Press(pause, Touches.Find(pause, "MuteButton"));
			Assert.False(SoundManager.IsMuted());
			Assert.False(SaveManager.IsMuted());
			Assert.Equal(32, icon.spriteId);
			Touches.Press(pause, Touches.Find(pause, "MuteButton"));
			Assert.True(SoundManager.IsMuted());
			Assert.True(SaveManager.IsMuted());
			Assert.Equal(34, icon.spriteId);

			Touches.Press(pause, Touches.Find(pause, "PlayButton"));
			// Closing the view gives back its volume lock; 2.5 seconds cover the fade back up from
			// 0.1.
			Engine.RunFrames(150, FRAME);
			Assert.False(LayerManager.Instance.IsLayerAdded(pause));
			// Back up to the 0.9 the game set at start.
			Assert.Equal(STARTING_VOLUME, SoundManager.GetVolumeMusic());
			Assert.Equal("sfx-slide-out", SoundManager.PlayedSFX.Last());
		}

		[Fact]
		public void TheMusicComesBackOnlyWhenTheLastVolumeLockIsGiven() {
			Game();
			Sound();

			// Locks are counted: with two taken, giving one back leaves the music at the 0.1
			// floor, and only giving the second back restores 0.9.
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

			// The false second argument leaves the saved choice alone, as the next assert shows.
			SoundController.Mute(true, false);

			Assert.True(SoundController.IsMuted());
			Assert.False(SaveManager.IsMuted());
		}

		#endregion

		#region Map menu

		/// <summary>
		/// The map's HUD layer from its prefab, added on top.
		/// </summary>
		static GameObject GuiMap() {
			GameObject map = ViewLoader.Instance.LoadView(ViewsNames.GuiMapView);
			LayerManager.Instance.AddLayerOnTop(map, true);
			// 30 frames, half a second, let the map layer finish opening before its buttons are
			// looked up.
			Engine.RunFrames(30, FRAME);
			return map;
		}

		[Fact]
		public void TheMapMenuOpensTheSettingsAndTheHotsiteAndHidesTheCheatAndTheReviewButton() {
			Game();
			GameObject map = GuiMap();
			// These three controls start hidden on a fresh save.
			Assert.False(Touches.Find(map, "CheatButton").activeSelf);
			Assert.False(Touches.Find(map, "MoreDiamondsButton").activeSelf);
			Assert.False(Touches.Find(map, "AmethystsCurrencyCounter").activeSelf);
			// No level asked for the review button yet.
			Assert.False(Touches.Find(map, "ReviewButton").activeSelf);

			// Capture collects the log written while the action runs; the test checks the logged
			// OpenURL call.
			string output = TestScene.Capture(() => Touches.Press(map, Touches.Find(map, "HotsiteButton")));
			Assert.Contains("Application.OpenURL: http://hotsite.example", output);

			Touches.Press(map, Touches.Find(map, "SettingsButton"));
			Engine.RunFrames(30, FRAME);
			Assert.NotNull(Top().GetComponent<SettingsView>());
		}

		[Fact]
		public void TheSettingsOpenTheCreditsAndCloseBackToTheMap() {
			Game();
			GameObject map = GuiMap();
			Touches.Press(map, Touches.Find(map, "SettingsButton"));
			Engine.RunFrames(30, FRAME);
			GameObject settings = Top();

			Touches.Press(settings, Touches.Find(settings, "CreditsButton"));
			Engine.RunFrames(30, FRAME);
			GameObject credits = Top();
			Assert.NotNull(credits.GetComponent<CreditsView>());
			Assert.False(Touches.Find(credits, "PublishedText").activeSelf);
			Touches.Press(credits, Touches.Find(credits, "CloseButton"));
			Engine.RunFrames(60, FRAME);
			Assert.Same(settings, Top());

			Touches.Press(settings, Touches.Find(settings, "CloseButton"));
			Engine.RunFrames(60, FRAME);
			Assert.Same(map, Top());
		}

		[Fact]
		public void EscapeOnTheMapAsksBeforeQuittingAndNoKeepsTheGameRunning() {
			Game();
			GameObject map = GuiMap();

			// Escape is held for one frame and then released, giving a single key press; 30 frames
			// let the confirmation popup open.
			Input.SetKey(KeyCode.Escape, true);
			Engine.RunFrames(1, FRAME);
			Input.SetKey(KeyCode.Escape, false);
			Engine.RunFrames(30, FRAME);
			PopupView popup = Top().GetComponent<PopupView>();
			Assert.Equal(Text("INTERFACE", "EXIT_CONFIRMATION_MESSAGE"), popup.Text);

			// Button 0 declines: no quit is requested and the map is on top again.
			PressPopupButton(0);
			Assert.False(Engine.QuitRequested);
			Assert.Same(map, Top());

			Input.SetKey(KeyCode.Escape, true);
			Engine.RunFrames(1, FRAME);
			Input.SetKey(KeyCode.Escape, false);
			Engine.RunFrames(30, FRAME);
			GameObject confirmation = Top();
			// Buttons1 on the same confirmation requests the quit.
			Touches.Press(confirmation, Touches.Find(confirmation, "Buttons1"));
			Assert.True(Engine.QuitRequested);
		}

		#endregion

		#region Gnome appearance

		static void GnomeNeverAppeared() {
			// With no last appearance, a zero cooldown and Reset, the next CanAppear call behaves
			// as a first try on a fresh play-through.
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
				// Reset before every try, because a success starts a cooldown that would block the
				// following tries. Of 2000 tries about 200 should succeed, and 140 to 260 allows
				// for random spread.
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
			// Retries until the roll succeeds, failing the test after 500 tries.
			while (!GnomeAppearanceManager.CanAppear()) {
				Assert.InRange(++tries, 0, 500);
			}
			Assert.True(GnomeAppearanceManager.SpawnedGnomeInThisPlayThrough());
			Assert.Equal(60L, SaveManagerAdditions.GetGnomeCooldownTimeInSeconds());
			Assert.NotEqual(0L, SaveManagerAdditions.GetGnomeLastTimeShown());
			// 200 further tries all fail while the 60-second cooldown runs.
			Assert.DoesNotContain(true, Enumerable.Range(0, 200).Select(i => GnomeAppearanceManager.CanAppear()));

			// 61 seconds ago is past the 60-second cooldown.
			GnomeAppearedSecondsAgo(61);
			Assert.False(GnomeAppearanceManager.IsInCooldown());

			GnomeAppearanceManager.SetOnKillCooldown();
			Assert.Equal(18000L, SaveManagerAdditions.GetGnomeCooldownTimeInSeconds());
			// 18000 seconds is five hours: 17990 seconds ago is still inside it, and 18010 seconds
			// ago is past it.
			GnomeAppearedSecondsAgo(17990);
			Assert.DoesNotContain(true, Enumerable.Range(0, 200).Select(i => GnomeAppearanceManager.CanAppear()));
			GnomeAppearedSecondsAgo(18010);
			Assert.False(GnomeAppearanceManager.IsInCooldown());

			// A new play-through forgets the gnome, not its cooldown.
			GnomeAppearanceManager.Reset();
			Assert.False(GnomeAppearanceManager.SpawnedGnomeInThisPlayThrough());
			// The kill cooldown survives Reset, so an appearance 10 seconds ago is still inside
			// it.
			GnomeAppearedSecondsAgo(10);
			Assert.True(GnomeAppearanceManager.IsInCooldown());
		}

		#endregion
	}
}
