using System;
using System.Linq;
using System.Reflection;
using peldador.Player;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
using peldador.MedievalToyWars.Serializables.Actions;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.TutorialSystem;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.Serializables.Actions;
using peldador.Purchasing;
using peldador.Utils.LayerSystem;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;
using static peldador.Tests.LevelScene;

namespace peldador.Tests
{
	/// <summary>
	/// A sale offered through SaleManager under its rules, with prices from a test-side store
	/// plugin. A level whose Level asset holds a PlayTutorialAction, started as LevelScene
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
				TestScene.Shop();
				PurchaseManager.Initialize(new PricesOnlyPlugin());
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Prefabs.Register();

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
				Assert.Equal("$1.99", view.transform.GetChild(0).Find("SkinNormalPrice").GetComponent<tk2dTextMesh>().text);
				Assert.Equal("$0.99", view.transform.GetChild(0).Find("SkinSalePrice").GetComponent<tk2dTextMesh>().text);
				Touches.Press(view.gameObject, view.transform.GetChild(0).Find("CloseButton").gameObject);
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

				// A cannon's sale is titled with its name alone.
				var cannon = new BuyableCannonStoreItem("VICTORIAN", 1);
				Assert.True(SaleManager.TryToShowSale(cannon, onClose));
				Engine.RunFrames(60, FRAME);
				Assert.Equal(cannon.Name.ToUpperInvariant(), TopSaleView().transform.GetChild(0).Find("SkinTitle").GetComponent<tk2dTextMesh>().text);
				TopSaleView().OnEscapeKeyDown();
				Engine.RunFrames(60, FRAME);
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

		#region Tutorials (level 0-0-0 as LevelScene builds it)

		/// <summary>
		/// The shipped Level asset of 0-0-0, with a PlayTutorialAction added to its start actions.
		/// </summary>
		static void LevelAssetWithTutorial() {
			Level level = LevelsDatabase.GetLevel(LEVEL);
			var action = new PlayTutorialAction { TutorialToPlay = Tutorials.Rock };
			ILevelStartedAction[] actions = level.OnLevelStartedActions ?? new ILevelStartedAction[0];
			Prefabs.Set(level, "_onLevelStartedActions", actions.Concat(new ILevelStartedAction[] { action }).ToArray());
			Resources.Register(Folders.ScriptableObjects + "/" + Folders.Levels + "/0/0/0", level);
		}

		/// <summary>
		/// The Rock tutorials the level showed; every tutorial shown is then closed by the King's
		/// OK, which gives back the pause it took.
		/// </summary>
		static int TutorialsShown() {
			string title = TutorialManager.GetTutorial(Tutorials.Rock).Title.ToUpperInvariant();
			TutorialView[] views = Object.FindObjectsOfType<TutorialView>();
			int shown = views.Count(view => Touches.Find(view.gameObject, "TutorialTitleTextMesh").GetComponent<tk2dTextMesh>().text == title);
			foreach (TutorialView view in views) {
				Engine.RunFrames(60 * 5, 0.02f);
				Touches.Press(view.gameObject, Touches.Find(view.gameObject, "OkButton"));
				Engine.RunFrames(60, 0.02f);
			}
			return shown;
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
					// Winning marks it played (the tutorial was closed by its OK).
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
