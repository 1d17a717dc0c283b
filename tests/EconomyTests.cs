/*
 * Runs the game's economy paths end to end against the emulated engine: diamond purchases, store
 * purchases that a plugin must approve, rewarded videos with cooldown slots, analytics sent when
 * the game is reopened, local notifications, and settings fetched from a local HTTP server when
 * the game resumes. Each test starts from a fresh save through Game or TestScene.Fresh, then
 * advances game time with Engine.RunFrames at 60 frames per second so that answers that arrive on
 * later frames come in. Purchasing and Ads restart singletons that outlive a single test. Dispose
 * undoes the process-wide state a test left behind. WWW only reaches this machine, so the settings
 * tests run their own server on a free loopback port.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using peldador.Player;
using peldador.Ads;
using peldador.Cloud;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.Finance.Shopping.Consumables;
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.MedievalToyWars.Skins;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NotificationServices;
using peldador.NotificationServices.NativeToolkit;
using peldador.Purchasing;
using peldador.Utils.LayerSystem;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace peldador.Tests
{
	public class EconomyTests : IDisposable
	{
		/// <summary>
		/// RunFrames steps game time by this much per frame, so a number of seconds divided by
		/// FRAME gives the number of frames; 2 seconds is 120 frames.
		/// </summary>
		const float FRAME = 1f / 60f;

		// These databases keep the first instance made in the process, and a reset destroys the
		// assets it loaded. One first made by a test here is dropped again afterwards, so a later
		// start (StartTests runs Main) loads its own, as a new process would.
		readonly bool mCurrenciesWereMade = CurrenciesDatabase.Instance != null;
		/// <summary>
		/// xUnit builds a new instance for each test, so these fields record, before the test body
		/// runs, whether an earlier test had already made the database.
		/// </summary>
		readonly bool mShopWasMade = ShopItemsDatabase.Instance != null;
		/// <summary>
		/// Set by Game, so Dispose only closes layers when a test has built the shop scene.
		/// </summary>
		bool mLayers;

		/// <summary>
		/// xUnit calls this after every test, even a failed one.
		/// </summary>
		public void Dispose() {
			// The popups left open are closed, as the player would (see CloseLayers).
			if (mLayers) {
				TestScene.CloseLayers();
			}
			if (!mCurrenciesWereMade) {
				// Clears the private static _sInstance by reflection, so the next access makes a
				// new database. If that field is renamed, GetField returns null and this line
				// throws.
				typeof(CurrenciesDatabase).GetField("_sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			}
			if (!mShopWasMade) {
				typeof(ShopItemsDatabase).GetField("_sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			}
		}

		/// <summary>
		/// What Main sets going for the shop and the store, on a fresh save holding the
		/// given diamonds (TestScene.Shop, and the popup prefab).
		/// </summary>
		MonetaryCurrencyType Game(float diamonds) {
			TestScene.Fresh();
			// Set right after Fresh, so Dispose closes the popups even if a later step throws.
			mLayers = true;
			TestScene.Shop();
			Prefabs.Register();
			var diamondsCurrency = CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString());
			// AddValue takes a change, not a total: a save starting at 10 with a target of 99 adds
			// 89, and one starting above the target adds a negative amount.
			diamondsCurrency.AddValue(diamonds - diamondsCurrency.GetValue());
			return diamondsCurrency;
		}

		static string Text(string key) {
			return LocalizationManager.GetText("INTERFACE", key);
		}

		/// <summary>
		/// Null when no layer is open. The tests call .Text on the result, so they expect a popup
		/// to be showing.
		/// </summary>
		static PopupView TopPopup() {
			GameObject top = LayerManager.Instance.GetCurrentTopLayer();
			return top == null ? null : top.GetComponent<PopupView>();
		}

		#region Diamonds

		[Fact]
		public void TooFewDiamondsRefuseTheHatWithTheCantBuyMessage() {
			var diamonds = Game(99);
			var hat = new BuyableHatStoreItem("CENTURIAN", 1);
			bool bought = false;

			// The failure callback is the default can't-buy message, which the check on the top
			// popup's text below depends on.
			ShoppingManagerExtensions.TryBuyItWithDiamonds(null, hat.StoreAlias, true, false, () => bought = true, ShoppingManagerExtensions.ShowDefaultCantBuyMessage);
			// A few frames let anything that reacts on a later frame run before the checks.
			Engine.RunFrames(3, FRAME);

			Assert.False(bought);
			Assert.Equal(99f, diamonds.GetValue());
			Assert.False(SkinCentral.IsHatAvailable("CENTURIAN"));
			Assert.Equal("NORMAL", SkinCentral.GetActualHat());
			Assert.Equal(Text("INSUFICIENT_GEMS_TEXT"), TopPopup().Text);
			// The hat's package holds no coin pack: the search finds none rather than throwing.
			Assert.Null(hat.StoreAlias.SearchBuyableGood<CoinPackGood>());
		}

		#endregion

		#region Real money

		/// <summary>
		/// InternalPurchaseManager listens to the store from the game's one start on (Main's, which
		/// runs first, or the first purchase test's when Main has not run): a later test gives the
		/// store a fresh plugin, as that start does, without the listeners a second start would add.
		/// </summary>
		static void Purchasing() {
			// Reads the delegate stored in the private static event field. Its invocation list
			// shows whether InternalPurchaseManager has already subscribed a handler.
			var listeners = (Delegate)typeof(PurchaseManager).GetField("PurchaseSuccessful", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			if (listeners != null && listeners.GetInvocationList().Any(listener => listener.Method.DeclaringType == typeof(InternalPurchaseManager))) {
				// Already subscribed: only the plugin is replaced, so the handlers are not added a
				// second time.
				PurchaseManager.Initialize(new AppStorePurchasePlugin());
			} else {
				// Not subscribed yet: a full start, which adds the listeners as well as the
				// plugin.
				InternalPurchaseManager.Initialize();
			}
		}

		[Fact]
		public void AStorePurchaseAnsweredUnpaidGrantsNothing() {
			var diamonds = Game(50);
			Purchasing();

			// As a gem offer card's button.
			InternalPurchaseManager.BeginPurchasing("SackOfGems");
			// The popup is kept here so that, after the frames run, the test checks the text of
			// this same popup.
			PopupView popup = TopPopup();
			Assert.Equal(Text("BUYING_TEXT"), popup.Text);
			Assert.Equal(PurchaseManager.PurchaseStates.Purchasing, PurchaseManager.CurrentState);
			Assert.Equal("SackOfGems", AppStorePurchasePlugin.Current.PendingPurchase);

			// The plugin answers the unapproved purchase on a later frame, and that answer counts
			// as unpaid.
			Engine.RunFrames(2, FRAME);
			Assert.Equal(Text("PURCHASE_FAILED_TEXT"), popup.Text);
			Assert.Equal(PurchaseManager.PurchaseStates.Idle, PurchaseManager.CurrentState);
			Assert.Equal(50f, diamonds.GetValue());
			Assert.False(SaveManagerAdditions.HasNoAds());
			Assert.False(SaveManagerAdditions.HasMadeInApp());
		}

		[Fact]
		public void AnApprovedStorePurchaseGrantsTheGoodsAndTurnsOffTheAds() {
			var diamonds = Game(50);
			// Ads is started before the purchase, because the no-ads answer checked at the end
			// comes from AdsManager.
			Ads();
			Purchasing();
			int heard = 0;
			// Counts only answers for SackOfGems. The finally block removes this handler so the
			// static event does not carry it into later tests.
			PurchaseItemHandler card = itemIdentifier => { if (itemIdentifier == "SackOfGems") heard++; };
			PurchaseManager.PurchaseSuccessful += card;
			try {
				InternalPurchaseManager.BeginPurchasing("SackOfGems");
				PopupView popup = TopPopup();
				Assert.True(AppStorePurchasePlugin.Current.ApprovePendingPurchase());

				// 50 diamonds at the start plus the 550 the pack grants gives 600.
				Assert.Equal(600f, diamonds.GetValue());
				Assert.True(SaveManagerAdditions.HasNoAds());
				Assert.True(SaveManagerAdditions.HasMadeInApp());
				Assert.Equal(1, heard);
				Assert.Equal(Text("PURCHASE_SUCCESSFULLY_TEXT"), popup.Text);
				Assert.Equal(PurchaseManager.PurchaseStates.Idle, PurchaseManager.CurrentState);
				Assert.Equal(InterstitialVerificationResult.HasNoAdsPurchased, AdsManager.IsInterstitialAndInternetAvailable());

				// The store's own answer comes too late to undo the paid purchase.
				Engine.RunFrames(3, FRAME);
				Assert.Equal(Text("PURCHASE_SUCCESSFULLY_TEXT"), popup.Text);
				Assert.Equal(600f, diamonds.GetValue());
			} finally {
				PurchaseManager.PurchaseSuccessful -= card;
			}
		}

		[Fact]
		public void OfflineAPurchaseIsNotAskedOfTheStore() {
			var diamonds = Game(50);
			Purchasing();
			// With no network the request never reaches the store. So there is nothing pending,
			// and ApprovePendingPurchase has nothing to approve and returns false.
			Application.internetReachability = NetworkReachability.NotReachable;

			InternalPurchaseManager.BeginPurchasing("SackOfGems");

			Assert.Equal(Text("CONNECTION_ERROR_TEXT"), TopPopup().Text);
			Assert.Null(AppStorePurchasePlugin.Current.PendingPurchase);
			Assert.False(AppStorePurchasePlugin.Current.ApprovePendingPurchase());
			Assert.Equal(50f, diamonds.GetValue());
		}

		#endregion

		#region Videos

		/// <summary>
		/// AdsMediator's one instance dies with the scene it was made in; a fresh one stands in
		/// for it, as on a fresh start of the game.
		/// </summary>
		internal static void Ads() {
			// Only makes a mediator when none is alive, so a mediator from an earlier scene that
			// still exists is kept.
			if (AdsMediator.Instance == null) {
				// Sets the static Instance property by reflection to a mediator on a new
				// GameObject.
				typeof(AdsMediator).GetProperty("Instance").SetValue(null, new GameObject("AdsMediator").AddComponent<AdsMediator>());
			}
			AdsManager.Initialize();
			// The mediator caches on its first frame.
			Engine.RunFrames(1, FRAME);
		}

		static string Slot(int slot) {
			// Each cooldown slot is saved as a string under VideoSlot followed by its number; an
			// empty string means the slot is free.
			return PersistenceBridge.PersistenceManager.GetString("VideoSlot" + slot, string.Empty);
		}

		[Fact]
		public void ARewardedVideoPaysAfterItHasPlayedAndTakesACooldownSlot() {
			Game(0);
			Ads();
			Assert.True(AdsManager.IsVideoAndInternetAvailable());
			int rewards = 0;
			bool success = false;
			Type provider = null;

			Assert.True(AdsManager.TryShowVideo(VideoScenario.Store, (result, videoProvider) => { rewards++; success = result.Success; provider = videoProvider; }));
			Assert.True(AdsMediator.Instance.IsShowingVideo);
			Assert.True(SoundController.IsMuted());
			Assert.Equal(Text("LOADING_VIDEO_TEXT"), TopPopup().Text);
			Assert.NotEqual(string.Empty, Slot(0));
			Assert.Equal(string.Empty, Slot(1));

			// For a video of N seconds this is N × 60 frames. Running two frames fewer stays
			// before the end, and three more frames pass it by one.
			int frames = (int)Math.Round(AdNetworkProvider.VIDEO_SECONDS / FRAME);
			Engine.RunFrames(frames - 2, FRAME);
			Assert.Equal(0, rewards);
			Engine.RunFrames(3, FRAME);
			Assert.Equal(1, rewards);
			Assert.True(success);
			Assert.Equal(typeof(AdNetworkProvider), provider);
			Assert.False(AdsMediator.Instance.IsShowingVideo);
			Assert.False(SoundController.IsMuted());
			Assert.Equal(1, ValuesAccountant.GetTotalVideosEverWatched());
			// Two more frames give the loading popup time to close.
			Engine.RunFrames(2, FRAME);
			Assert.Null(TopPopup());
		}

		[Fact]
		public void WithEveryCooldownSlotTakenNoVideoIsShown() {
			Game(0);
			// Ten videos watched within the cooldown.
			for (int slot = 0; slot < 10; slot++) {
				// The slots are written before Ads, so they are already saved when AdsManager
				// starts.
				PersistenceBridge.PersistenceManager.SetString("VideoSlot" + slot, DateTime.Now.AddMinutes(-30).Ticks.ToString());
			}
			Ads();
			int rewards = 0;

			Assert.True(AdsManager.SupportsVideo());
			Assert.False(AdsManager.IsVideoAndInternetAvailable());
			Assert.False(AdsManager.TryShowVideo(VideoScenario.Store, (result, provider) => rewards++));
			// Runs one second longer than a video lasts, to show that no late reward arrives.
			Engine.RunFrames((int)Math.Round((AdNetworkProvider.VIDEO_SECONDS + 1f) / FRAME), FRAME);
			Assert.Equal(0, rewards);
			Assert.False(AdsMediator.Instance.IsShowingVideo);
			Assert.Equal(Text("NO_VIDEO_AVAILABLE_TEXT"), TopPopup().Text);
		}

		#endregion

		#region Analytics

		[Fact]
		public void ReopeningTheGameDaysLaterReportsItsEventWithTheSavedTotals() {
			Game(150);
			AnalyticsInitializer.Initialize();
			// Three days and one minute ago, so the count of whole days is 3 rather than just
			// under 3.
			SaveManagerAdditions.SetFirstTimeOpenedGame(DateTime.Now.AddDays(-3).AddMinutes(-1).Ticks);
			ValuesAccountant.IncrementTotalGnomesEverKilled(2);

			// Capture returns what the call writes to output, and the checks search that text.
			string output = TestScene.Capture(AnalyticsController.TryReportOpenedGameAfterDaysEvent);

			Assert.Contains("ANALYTICS:EVENT:OpenedTheGameAfter_3_Days:PARAMETERS:", output);
			// 150 diamonds falls in the 101-200 range that the event reports.
			Assert.Contains("TotalDiamondsCurrentlyOwned=101-200\n", output);
			Assert.Contains("TotalGnomesEverKilled=2\n", output);
			Assert.Contains("CurrentStars=0-20\n", output);
			Assert.Contains("TotalVideosEverWatched=0\n", output);
		}

		[Fact]
		public void TheReopeningEventIsNotReportedTwiceInADay() {
			Game(150);
			AnalyticsInitializer.Initialize();
			SaveManagerAdditions.SetFirstTimeOpenedGame(DateTime.Now.AddDays(-3).AddMinutes(-1).Ticks);
			// The last report was 23 hours ago, less than a day, so the event is held back.
			SaveManagerAdditions.SetLastTimeBroadcastedOpenedTheGameAfterDays(DateTime.Now.AddHours(-23).Ticks);

			string output = TestScene.Capture(AnalyticsController.TryReportOpenedGameAfterDaysEvent);

			Assert.DoesNotContain("OpenedTheGameAfter", output);
		}

		#endregion

		#region Notifications

		[Fact]
		public void NotificationsScheduledThroughTheCentralReachTheDeviceAndAreCleared() {
			TestScene.Fresh();
			// The device's list is emptied first, so notifications from earlier tests do not show
			// up in the checks.
			NativeToolkit.ClearAllLocalNotifications();
			NotificationsCentral.Initialize(new NativeToolkitNotificationsService());
			var mine = new LocalNotificationPayload { alertTitle = "Mine", alertBody = "Your mine is full", fireDate = DateTime.Now.AddSeconds(90), soundName = "coins.wav" };
			var gnome = new LocalNotificationPayload { alertTitle = "Gnome", alertBody = "A gnome is near", fireDate = DateTime.Now.AddHours(2) };

			NotificationsCentral.ScheduleLocalNotification(mine);
			NotificationsCentral.ScheduleLocalNotification(gnome);
			var scheduled = NativeToolkit.ScheduledNotifications;
			Assert.Equal(new[] { "Mine", "Gnome" }, scheduled.Select(notification => notification.Title));
			// 90 seconds is reported as 2 minutes, and the sound name loses its .wav extension.
			Assert.Equal(2, scheduled[0].DelayInMinutes);
			Assert.Equal("coins", scheduled[0].Sound);
			Assert.Equal(120, scheduled[1].DelayInMinutes);
			Assert.Equal(new[] { mine, gnome }, NotificationsCentral.ScheduledLocalNotifications);

			// Cancelling one notification removes only that one, on the device and in the
			// central's list.
			NotificationsCentral.CancelLocalNotification(mine);
			Assert.Equal(new[] { "Gnome" }, NativeToolkit.ScheduledNotifications.Select(notification => notification.Title));
			Assert.Equal(new[] { gnome }, NotificationsCentral.ScheduledLocalNotifications);

			NotificationsCentral.ClearLocalNotifications();
			Assert.Empty(NativeToolkit.ScheduledNotifications);
			Assert.Empty(NotificationsCentral.ScheduledLocalNotifications);
		}

		#endregion

		#region External settings

		static int FreePort() {
			// Binding to port 0 makes the OS pick a free port. The listener is stopped so the
			// settings server can take that port.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		static void PauseAndResume() {
			// A pause followed by a resume is what starts the settings request.
			Engine.SendApplicationPause(true);
			Engine.SendApplicationPause(false);
			// The request's answer is read on the next frame.
			Engine.RunFrames(1, FRAME);
		}

		[Fact]
		public void SettingsAreReadFromTheServerWhenTheGameResumes() {
			string folder = TestScene.Fresh();
			Directory.CreateDirectory(Path.Combine(folder, "game"));
			// The file's path, game/cloudTag, matches the request URL checked below. Its values
			// cover an int, a bool, a float, a string and a nested array.
			File.WriteAllText(Path.Combine(folder, "game", "cloudTag.json"), "{\"interstitialEvery\": 3, \"saleOn\": true, \"ratio\": 0.25, \"name\": \"spring\", \"list\": [1, {\"x\": 7}]}");
			using (var server = new SettingsServer(folder, FreePort())) {
				server.Start();
				ExternalSettingsManager.Initialize(ExternalSettings.CreateDefault());
				CloudIdentification.Initialize("game", server.Host);
				// Before any resume the game keeps its hardcoded settings.
				Assert.IsType<HardcodedSettingsObject>(ExternalSettingsManager.Instance.SettingsObject);

				PauseAndResume();

				Assert.Equal("http://" + server.Host + "/game/cloudTag", WWW.requests.Last().url);
				ISettingsObject settings = ExternalSettingsManager.Instance.SettingsObject;
				Assert.Equal(3, settings["interstitialEvery"].GetAsInt());
				Assert.True(settings["saleOn"].GetAsBool());
				Assert.Equal(0.25f, settings["ratio"].GetAsFloat());
				Assert.Equal("spring", settings["name"].GetAsString());
				// Element 1 of the list is the nested object, whose x is 7.
				Assert.Equal(7, settings["list"].ToList()[1]["x"].GetAsInt());
			}
		}

		[Fact]
		public void AFailedSettingsRequestKeepsTheSettingsTheGameHad() {
			string folder = TestScene.Fresh();
			using (var server = new SettingsServer(folder, FreePort())) {
				server.Start();
				HardcodedSettingsObject defaults = ExternalSettings.CreateDefault();
				ExternalSettingsManager.Initialize(defaults);
				// The server has no file for the id "unknown", so the request fails.
				CloudIdentification.Initialize("unknown", server.Host);

				PauseAndResume();

				// WWW builds the error from the numeric status code followed by the reason phrase,
				// so a missing file gives text that starts with 404.
				Assert.StartsWith("404", WWW.requests.Last().error);
				// Assert.Same checks that the game keeps this same defaults object, not a copy or
				// a replacement.
				Assert.Same(defaults, ExternalSettingsManager.Instance.SettingsObject);
			}
		}

		#endregion
	}
}
