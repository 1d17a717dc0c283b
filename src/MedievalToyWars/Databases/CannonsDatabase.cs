using peldador.MedievalToyWars.Serializables;
using peldador.NewToyWars.Databases;

namespace peldador.MedievalToyWars.Databases
{
    /// <summary>
    /// Singleton access to the Cannons entries, the cannon skins keyed by alias; Instance stays null until Initialize is called.
    /// </summary>
    public class CannonsDatabase : BaseDatabase<Cannons>
    {
        #region Implementation of a static singleton.

        private static CannonsDatabase _sInstance;

        /// <summary>
        /// Exposes the static singleton to elements that don't have direct access to the collection.
        /// </summary>
        public static CannonsDatabase Instance
        {
            get { return _sInstance; }
        }

        ///<summary>
        /// Instantiates the collection singleton, which loads the asset.
        ///</summary>
        public static void Initialize()
        {
            _sInstance = new CannonsDatabase();
        }
        #endregion

        private CannonsDatabase()
            : base()
        {
        }
    }
}
