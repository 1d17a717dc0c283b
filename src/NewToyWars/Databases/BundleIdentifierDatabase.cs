using peldador.NewToyWars.Serializables;

namespace peldador.NewToyWars.Databases
{
    public class BundleIdentifierDatabase : BaseDatabase<BundleIdentifier>
    {
        #region Implementation of a static singleton.

        private static BundleIdentifierDatabase _sInstance;

        /// <summary>
        /// Exposes the static singleton to elements that don't have direct access to the collection.
        /// </summary>
        public static BundleIdentifierDatabase Instance
        {
            // This stays null until Initialize has been called.
            get { return _sInstance; }
        }

        ///<summary>
        /// Instantiates the collection singleton and initializes it.
        ///</summary>
        public static void Initialize()
        {
            // Every call replaces the singleton and loads the asset again.
            _sInstance = new BundleIdentifierDatabase();
        }
        #endregion

        public BundleIdentifierDatabase()
            : base()
        {
        }
    }
}
