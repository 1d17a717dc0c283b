namespace peldador.MedievalToyWars
{
	using System;
	using peldador.MedievalToyWars.Analytics;
	using peldador.MedievalToyWars.Analytics.Events;
	using peldador.MedievalToyWars.Store;
	using peldador.MedievalToyWars.Views;
	using peldador.Utils;
	using peldador.Utils.LayerSystem;
	using UnityEngine;

	/// <summary>
	/// Player saves how much time he spent with no sale offer since the first time he opened the game. This is important
	/// to check if the user has less than X days playing the game, so that we don't show offers to him right away.
	/// However if the user has spent more than X days, we show him both offers and both save that in the SaveManagerAdditions
	/// so that we can check again the next time if we have to show a saleView to him.
	/// </summary>
	public static class SaleManager
	{
		private const string ALIAS_FORMAT = "{0}_{1}";

		private static string GetAlias(SkinStoreItem skinStoreItem)
		{
			// Prefixing the type name keeps items with the same alias in different skin types
			// tracked separately.
			return string.Format(ALIAS_FORMAT, skinStoreItem.GetType().Name, skinStoreItem.Alias);
		}

		/// <summary>
		/// Tries to show a sale.
		/// </summary>
		/// <returns><c>true</c>, if sale was shown, <c>false</c> otherwise.</returns>
		public static bool TryToShowSale(SkinStoreItem skinStoreItem, Action onClose)
		{
			var alias = GetAlias(skinStoreItem);

			if (Application.internetReachability != NetworkReachability.NotReachable &&
				SaveManagerAdditions.CanShowSales() &&
				SaveManagerAdditions.NeedsToShowSale(alias))
			{
				var timeEnteredFirstTimeGame = SaveManagerAdditions.GetFirstTimeOpenedGame();
				// A first-open time of zero means none was recorded, so no sale is shown.
				if (timeEnteredFirstTimeGame > 0)
				{
					var timeDifferenceFirstTimeGame = timeEnteredFirstTimeGame.GetDifferenceFromNow();
					// Floor means 1.9 days counts as 1, so a sale needs at least 24 full hours
					// since the first open.
					var fullDaysPlayingGame = (int) Math.Floor(timeDifferenceFirstTimeGame.TotalDays);

					if (fullDaysPlayingGame >= 1)
					{
						var lastTimeOfferedSale = SaveManagerAdditions.GetLastTimeOfferedSale(alias);

						bool isFirstTimeShowingThisSale = lastTimeOfferedSale == 0;
						if (isFirstTimeShowingThisSale ||
							lastTimeOfferedSale.GetDifferenceFromNow().TotalDays >= 2.0)
						{
							var saleDatapack = new SaleDatapack(
								isFirstTimeShowingThisSale,
								skinStoreItem,
								(purchased) =>
								{
									// Whenever the user tries to buy or reject the sale, we update the last time we showed a sale
									SaveManagerAdditions.SetLastTimeOfferedSale(alias, DateTime.Now.Ticks);

									var postData = new ShowedSale(
										isFirstTimeShowingThisSale ? ShowedSale.SaleAppearance.First : ShowedSale.SaleAppearance.Second,
										purchased ? ShowedSale.SaleAction.Purchased : ShowedSale.SaleAction.Closed);

									AnalyticsController.LogEventWithParameters(postData);

									// After the second showing this item is never offered again.
									// The first showing keeps it eligible.
									if (!isFirstTimeShowingThisSale)
									{
										SaveManagerAdditions.SetNeedsToShowSale(alias, false);
									}

									onClose();
								});

							// If the view refuses the datapack, the method returns false and
							// onClose is not called.
							if (SaleView.CanShow(saleDatapack))
							{
								var saleViewObject = ViewLoader.Instance.LoadView(ViewsNames.SaleView);
								LayerManager.Instance.AddLayerOnTop(saleViewObject, true, saleDatapack, false, false);

								return true;
							}
						}
					}
				}
			}

			return false;
		}
	}
}
