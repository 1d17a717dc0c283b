/*
 * Static helpers over ShoppingManager that split an item's local prices into its diamond price and
 * the rest. Diamond lookups return the first diamond-currency entry. Non-gem lookups keep every
 * other entry in listed order. TryBuyItWithDiamonds spends only diamonds and reports through
 * callbacks. TryToBuyAllDurablePackages buys each shop package with the first non-diamond currency
 * that can pay for it.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping
{
	public static class ShoppingManagerExtensions
	{
		private static readonly string DIAMONDS_CURRENCY = TypeOfCurrencies.Diamonds.ToString();

		/// <summary>
		/// Returns false without buying when diamonds cannot pay, so no purchase is attempted.
		/// </summary>
		private static bool BuyWithDiamonds(string itemAlias, object additionalData)
		{
			if (ShoppingManager.CanBuy(itemAlias, DIAMONDS_CURRENCY))
			{
				ShoppingManager.Buy(itemAlias, DIAMONDS_CURRENCY,
				                    additionalData: additionalData);
				return true;
			}
			
			return false;
		}


		/// <summary>
		/// Null when the item has no local prices or none in diamonds; if several diamond prices
		/// exist, the first wins.
		/// </summary>
		private static Price? GetPriceInDiamondsInternal(string itemAlias)
		{
			Price[] prices = ShoppingManager.GetLocalPrices(itemAlias);
			if (prices == null)
			{
				return null;
			}
			foreach (var price in prices)
			{
				if (price.CurrencyAlias == DIAMONDS_CURRENCY)
				{
					return price;
				}
			}

			return null;
		}

		public static Price[] GetNonGemPrices(string itemAlias)
		{
			Price[] prices = ShoppingManager.GetLocalPrices(itemAlias);

			List<Price> nonGemPrices = new List<Price>();
			// With no local prices, this returns an empty array rather than null, so callers can
			// test Length.
			if (prices == null)
			{
				return nonGemPrices.ToArray();
			}
			foreach (var price in prices)
			{
				if (price.CurrencyAlias != DIAMONDS_CURRENCY)
				{
					nonGemPrices.Add(price);
				}
			}

			return nonGemPrices.ToArray();
		}

		public static bool HasNonGemPrice(string itemAlias)
		{
			Price[] nonGemPrices = GetNonGemPrices(itemAlias);
			
			return nonGemPrices.Length > 0;
		}

		public static Price GetNonGemPrice(this string itemAlias)
		{
			Price[] prices = GetNonGemPrices(itemAlias);

			// First throws on an empty array, so call HasNonGemPrice beforehand.
			return prices.First();
		}

		public static bool HasPriceInDiamonds(string itemAlias)
		{
			return GetPriceInDiamondsInternal(itemAlias).HasValue;
		}

		public static Price GetPriceInDiamonds(string itemAlias)
		{
			// Value throws when no diamond price exists; guard with HasPriceInDiamonds.
			return GetPriceInDiamondsInternal(itemAlias).Value;
		}

		public static void ShowDefaultCantBuyMessage()
		{
			GameObject prefabInstance = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
			LayerManager.Instance
					.AddLayerOnTop(prefabInstance, true,
					               new PopupDatapack(PopupType.SimpleMessage, PopupSizes.Tiny,
					                                           LocalizationManager.GetText("INTERFACE", "INSUFICIENT_GEMS_TEXT")), false);
		}

		/// <summary>
		/// Both callbacks must be non-null; exactly one of them runs after the purchase attempt.
		/// </summary>
		public static void TryBuyItWithDiamonds(IInputReceivable parentLayer, string itemAlias, bool offerVideo, bool offerStore, Action onBuy, Action onFail, object additionalData = null)
		{
            if (BuyWithDiamonds(itemAlias, additionalData))
            {
                onBuy();
            }
            else
            {
                onFail();
            }
		}

		public static void TryToBuyAllDurablePackages()
		{
			// Copied to an array so the loop walks a fixed list.
			string[] packagesToBuy = ShoppingManager.GetShopPackages().ToArray();

			foreach (string package in packagesToBuy)
			{
				Price[] prices = ShoppingManager.GetLocalPrices(package);

				if (prices != null)
				{
					foreach (var price in prices)
					{
						string currency = price.CurrencyAlias;

						// Diamonds are never spent here, and currencies are tried in the order
						// they are listed.
						if (currency != DIAMONDS_CURRENCY && ShoppingManager.CanBuy(package, currency))
						{
							ShoppingManager.Buy(package, currency);
							// Stops after the first purchase, so a package is bought once rather
							// than once per affordable currency.
							break;
						}
					}
				}
			}
		}
	}
}
