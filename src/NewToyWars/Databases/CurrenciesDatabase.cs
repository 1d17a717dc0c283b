/*
 * Singleton database that indexes the currencies in its Entries by alias, so a currency definition
 * can be fetched by name. Initialize builds the instance once, and Instance stays null until then.
 */
using System.Collections.Generic;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Databases {
    public class CurrenciesDatabase : BaseDatabase<Currencies> {

		#region Fields

		private static CurrenciesDatabase _sInstance;

		private Dictionary<string, BaseCurrencyType> mCurrencies = new Dictionary<string, BaseCurrencyType>();

		#endregion

		#region Construtors

		private CurrenciesDatabase() {
			if (Entries.AvailableCurrencies != null) {
				foreach (var currency in Entries.AvailableCurrencies) {
					var currencyAlias = currency.Alias;

					// Dictionary.Add throws on a repeated alias, so aliases in the entries must be
					// unique.
					mCurrencies.Add(currencyAlias, currency);
				}
			}
		}

		#endregion

		#region Properties

		public static CurrenciesDatabase Instance {
			get {
				return _sInstance;
			}
		}

		#endregion

		#region Static Methods

		public static void Initialize() {
			if (_sInstance == null) {
				_sInstance = new CurrenciesDatabase();
			}
		}

		#endregion

		#region Methods

		public BaseCurrencyType GetCurrencyDefinition(string alias) {
			// An unknown alias makes the indexer throw KeyNotFoundException.
			return mCurrencies[alias];
		}

		#endregion

	}
}
