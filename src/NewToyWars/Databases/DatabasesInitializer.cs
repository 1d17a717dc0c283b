/*
 * Creates the singleton databases in a fixed order with one call. Currencies come first, and
 * CurrencyManager's constructor reads CurrenciesDatabase.Instance, so the manager can only be
 * built after this runs.
 */
using peldador.MedievalToyWars.Databases;

namespace peldador.NewToyWars.Databases {
    public static class DatabasesInitializer {

        #region Static Methods

        public static void InitializeAllDatabases() {
            CurrenciesDatabase.Initialize();
            FactionsDatabase.Initialize();
            LevelsToStartDatabase.Initialize();
            MapElementsDatabase.Initialize();
            ShopItemsDatabase.Initialize();
            MusicsDatabase.Initialize();
            BundleIdentifierDatabase.Initialize();
            HatsDatabase.Initialize();
            CannonsDatabase.Initialize();
        }

        #endregion

    }
}
