/*
 * Singleton over the ShopItems entries of BaseDatabase, with no members beyond the instance.
 */
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Databases {
    public class ShopItemsDatabase : BaseDatabase<ShopItems> {

        #region Fields

        private static ShopItemsDatabase _sInstance;

        #endregion

        #region Construtors

        private ShopItemsDatabase() {

        }

        #endregion

        #region Properties

        public static ShopItemsDatabase Instance {
            get {
                return _sInstance;
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Only the first call creates the database, and later calls leave it as it is. Instance
        /// returns null until this has run, so readers must wait for the database initialization.
        /// </summary>
        public static void Initialize() {
            if (_sInstance == null) {
                _sInstance = new ShopItemsDatabase();
            }
        }

        #endregion

    }
}
