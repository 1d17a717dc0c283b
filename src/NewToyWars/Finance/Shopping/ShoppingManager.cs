/*
 * Handles buying and granting shop packages stored in ShopItemsDatabase. Every lookup by alias
 * goes through GetShopPackage, which hides packages that are not available to sell. Both a
 * package's goods and its prices come from the first evaluator container whose Evaluate() returns
 * true, or else from the package defaults. CanBuy checks that something is still left to own and
 * that the player's balance covers the price. Buy charges monetary currencies, raises
 * OnBuyAndBeforeUse and then applies the goods through Use, which also grants packages without any
 * charge.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Finance.Shopping {
	public static class ShoppingManager {
        /// <summary>
        /// Runs before any other member of this class is first used, so Price.DefaultCurrencyAlias
        /// already holds the alias of the first entry in AvailableCurrencies whenever prices are
        /// handled here.
        /// </summary>
        static ShoppingManager ()
        {
            Price.DefaultCurrencyAlias = CurrenciesDatabase.Instance.Entries.AvailableCurrencies[0].Alias;
        }


        public delegate void BuyHandler (string alias, string currency);
        public delegate void UseShopPackageHandler (string alias, ShopPackage shopPackage);
        /// <summary>
        /// Raised only by Buy, after any currency has been deducted and before the goods take
        /// effect. The extension Use(alias) never raises it.
        /// </summary>
        public static event BuyHandler OnBuyAndBeforeUse;

        /// <summary>
        /// Enumeration is lazy, so each package's availability is checked while the caller
        /// iterates, not when this method is called.
        /// </summary>
        public static IEnumerable<string> GetShopPackages()
        {
            foreach (var alias in ShopItemsDatabase.Instance.Entries.GetPackages())
            {
                var shopPackage = GetShopPackage(alias);
                if (shopPackage != null)
                {
                    yield return alias;
                }
            }
        }

        /// <summary>
        /// Returns false for an alias whose package is not available to sell.
        /// </summary>
        public static bool CanBuy(string alias, string currency)
        {
            var shopPackage = GetShopPackage(alias);
            if (shopPackage != null)
            {
                return CanBuy(shopPackage, currency);
            }
            return false;
        }

        /// <summary>
        /// Ownership lives in SaveManager, which is the same store that Use writes through
        /// SetDurableGoodBuyed.
        /// </summary>
        public static bool IsDurableGoodBuyed(this DurableGood durableGood)
        {
            return SaveManager.IsDurableGoodBuyed(durableGood);
        }

        /// <summary>
        /// Starts from the number of goods and subtracts each durable good already owned. For
        /// example, 3 goods of which 2 are owned durables leave 1, so the price check follows. If
        /// all goods are owned durables, the count is 0 and the result is false. Null prices mean
        /// free, so the result is true. If no price uses the given currency, the result is false.
        /// </summary>
        static bool CanBuy(ShopPackage shopPackage, string currency)
        {
            BuyableGood[] buyableGoods = GetBuyableGoods(shopPackage);

            int count = buyableGoods.Length;
            foreach (var buyableGood in buyableGoods)
            {
                if (buyableGood is DurableGood)
                {
                    DurableGood durableGood = (DurableGood) buyableGood;
                    if (IsDurableGoodBuyed(durableGood))
                    {
                        count--;
                    }
                }
            }

            if (count > 0)
            {
                Price[] prices = GetLocalPrices(shopPackage);
                if (prices != null)
                {
                    foreach (var price in prices)
                    {
                        if (price.CurrencyAlias.Equals(currency))
                        {
                            BaseCurrencyType currencyType = CurrencyManager.Instance.GetCurrency(currency);
                            float value = currencyType.GetValue();
                            // Only the first price in this currency is compared. A balance of 100
                            // against an amount of 120 gives false.
                            return value >= price.Amount;
                        }
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Does not call CanBuy itself, so callers check first. Only a MonetaryCurrencyType loses
        /// value. If the prices are null or none matches the currency, nothing is charged and the
        /// goods are still applied.
        /// </summary>
        public static void Buy(string alias, string currency, bool onlyDurable = false, object additionalData = null)
        {
            var shopPackage = GetShopPackage(alias);
            if (shopPackage == null)
            {
                return;
            }
            Price[] prices = GetLocalPrices(shopPackage);
            Price? usedPrice = null;
            if (prices != null)
            {
                foreach (var price in prices)
                {
                    if (price.CurrencyAlias.Equals(currency))
                    {
                        usedPrice = price;

                        BaseCurrencyType currencyType = CurrencyManager.Instance.GetCurrency(currency);
                        if (currencyType is MonetaryCurrencyType)
                        {
                            MonetaryCurrencyType monetaryCurrencyType = (MonetaryCurrencyType) currencyType;
                            monetaryCurrencyType.RemoveValue(price.Amount);
                        }
                        // Stops at the first matching price, so a currency listed twice is charged
                        // once.
                        break;
                    }
                }
            }
            if (OnBuyAndBeforeUse != null)
            {
                OnBuyAndBeforeUse(alias, currency);
            }
            // Passes the price that was used, so IOnBuyListener goods learn what was paid, or get
            // null if nothing matched.
            Use(shopPackage, usedPrice, onlyDurable, additionalData);
        }

        /// <summary>
        /// Grants a package as if bought, without charging and without raising OnBuyAndBeforeUse.
        /// Listeners receive a null price.
        /// </summary>
        public static void Use(this string alias, bool onlyDurable = false, object additionalData = null)
        {
            var shopPackage = GetShopPackage(alias);
            if (shopPackage == null)
            {
                return;
            }
            Use(shopPackage, null, onlyDurable, additionalData);
        }

        /// <summary>
        /// When onlyDurable is true, non-durable goods are skipped. A durable good that is already
        /// owned is skipped completely, with no OnBuy and no effect. Non-durable goods apply their
        /// effect on every call.
        /// </summary>
        static void Use(ShopPackage shopPackage, Price? price, bool onlyDurable, object additionalData)
        {
            BuyableGood[] buyableGoods = GetBuyableGoods(shopPackage);

            foreach (var buyableGood in buyableGoods)
            {
                if (!onlyDurable || buyableGood is DurableGood)
                {
                    // Marco la mercancia como comprada si es durable
                    if (buyableGood is DurableGood)
                    {
                        DurableGood durableGood = (DurableGood) buyableGood;
                        if (IsDurableGoodBuyed(durableGood))
                        {
                            continue;
                        }
                        // The good is saved as owned before its listener and effect run.
                        SaveManager.SetDurableGoodBuyed(durableGood, true);
                    }

                    // Aviso de la compra si es necesario
                    if (buyableGood is IOnBuyListener)
                    {
                        ((IOnBuyListener) buyableGood).OnBuy(price);
                    }

                    // Activo el efecto de la mercancía
                    buyableGood.DoEffect(additionalData);
                }
            }
        }

        /// <summary>
        /// Returns null for packages not available to sell. The public entry points treat that as
        /// "do nothing" or false.
        /// </summary>
        private static ShopPackage GetShopPackage(string alias)
        {
            var shopPackage = ShopItemsDatabase.Instance.Entries.GetPackage(alias);
            if (shopPackage.IsAvailableToSell())
            {
                return shopPackage;
            }
            return null;
        }

        public static BuyableGood[] GetBuyableGoods(string alias)
        {
            var shopPackage = GetShopPackage(alias);
            return GetBuyableGoods(shopPackage);
        }

        /// <summary>
        /// Returns the first good of type TBuyableGood from the currently selected goods, or null
        /// if there is none.
        /// </summary>
        public static TBuyableGood SearchBuyableGood<TBuyableGood>(this string alias) where TBuyableGood: BuyableGood
        {
            BuyableGood[] buyableGoods = GetBuyableGoods(alias);
            var buyableGood = buyableGoods.FirstOrDefault(good => good is TBuyableGood);
            if (buyableGood != null)
            {
                return (TBuyableGood)buyableGood;
            }
            return null;
        }

        /// <summary>
        /// Containers are checked in array order and the first whose Evaluate() is true wins.
        /// Otherwise the package's default BuyableGoods are used.
        /// </summary>
        private static BuyableGood[] GetBuyableGoods(ShopPackage shopPackage)
        {
            if (shopPackage.EvaluatorBuyableGoods != null)
            {
                foreach (var evaluatorBuyableGood in shopPackage.EvaluatorBuyableGoods)
                {
                    if (evaluatorBuyableGood.Evaluate())
                    {
                        return evaluatorBuyableGood.BuyableGoods;
                    }
                }
            }
            return shopPackage.BuyableGoods;
        }

        public static Price[] GetLocalPrices(string alias)
        {
            var shopPackage = GetShopPackage(alias);
            return GetLocalPrices(shopPackage);
        }

        /// <summary>
        /// Same selection rule as for goods. The result may be null, which CanBuy treats as free
        /// and Buy treats as no charge.
        /// </summary>
        private static Price[] GetCorrectLocalPrices(ShopPackage shopPackage)
        {
            if (shopPackage.EvaluatorPrices != null)
            {
                foreach (EvaluatorPriceContainer evaluatorPrice in shopPackage.EvaluatorPrices)
                {
                    var evaluate = evaluatorPrice.Evaluate();
                    if (evaluate)
                    {
                        return evaluatorPrice.Prices;
                    }
                }
            }

            return shopPackage.LocalPrices;
        }

        private static Price[] GetLocalPrices(ShopPackage shopPackage)
        {
            Price[] prices = GetCorrectLocalPrices(shopPackage);
            return prices;
        }
	}
}
