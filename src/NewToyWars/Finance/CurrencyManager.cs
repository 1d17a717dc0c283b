/*
 * Singleton front for currencies. It forwards alias lookups to CurrenciesDatabase and, when built,
 * initializes each available currency that implements IInitializableCurrencyType.
 * CurrenciesDatabase must be initialized first, since the constructor reads its Instance. Each
 * Initialize call builds a new manager and so reruns every currency's initialization, for example
 * recounting chapter stars.
 */
using UnityEngine;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Finance {
    public class CurrencyManager {
        #region Fields

        private static CurrencyManager _sInstance;

        #endregion

        #region Constructors

        private CurrencyManager() {
			if (CurrenciesDatabase.Instance.Entries.AvailableCurrencies != null) {
				foreach (var currency in CurrenciesDatabase.Instance.Entries.AvailableCurrencies) {
					IInitializableCurrencyType initializableCurrency = currency as IInitializableCurrencyType;
					if (initializableCurrency != null) {
						initializableCurrency.Initialize();
					}
				}
			}
		}

        #endregion

        #region Properties

        public static CurrencyManager Instance {
            get {
                return _sInstance;
            }
        }

        #endregion

        #region Static Methods

        public static void Initialize() {
            _sInstance = new CurrencyManager();
        }

        #endregion

        #region Methods

        public BaseCurrencyType GetCurrency(string alias) {
            return CurrenciesDatabase.Instance.GetCurrencyDefinition(alias);
        }

		/// <summary>
		/// Matches on ChapterId only and returns the first chapter currency found. It returns null
		/// when none matches or no currencies are listed.
		/// </summary>
		public ChapterCurrencyType GetCurrencyFromChapter(ChapterIdentification chapterIdentification) {
			if (CurrenciesDatabase.Instance.Entries.AvailableCurrencies != null) {
				foreach (var currency in CurrenciesDatabase.Instance.Entries.AvailableCurrencies) {
					if (currency is ChapterCurrencyType) {
						var chapterCurrency = (ChapterCurrencyType)currency;

						if (chapterIdentification.ChapterId == chapterCurrency.ChapterIdentification.ChapterId) {
							return chapterCurrency;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// The cast throws InvalidCastException when the alias names a currency of another type.
		/// </summary>
		public T GetCurrency<T>(string alias) where T : BaseCurrencyType {
			return (T)(CurrenciesDatabase.Instance.GetCurrencyDefinition(alias));
		}

		#endregion
	}
}
