using peldador.MedievalToyWars.Serializables;
using peldador.NewToyWars.Databases;

namespace peldador.MedievalToyWars.Databases
{
    /// <summary>
    /// Singleton access to the Hats entries, the hat skins keyed by alias; Instance stays null until Initialize is called.
    /// </summary>
    public class HatsDatabase : BaseDatabase<Hats>
    {
        #region Implementation of a static singleton.

        private static HatsDatabase _sInstance;

        /// <summary>
        /// Exposes the static singleton to elements that don't have direct access to the collection.
        /// </summary>
        public static HatsDatabase Instance
        {
            get { return _sInstance; }
        }

        ///<summary>
        /// Instantiates the collection singleton, which loads the asset.
        ///</summary>
        public static void Initialize()
        {
            _sInstance = new HatsDatabase();
        }
        #endregion

        private HatsDatabase()
            : base()
        {
        }
    }
}
