/*
 * Holds one shared PersistenceManager, which is null until Initialize creates a buffered manager
 * over the default Unity file interface; each Initialize call replaces the previous manager.
 */
using peldador.Utils.Persistence;

namespace peldador.NewToyWars {
    public static class PersistenceBridge {
        private static PersistenceManager _sPersistenceManagerInstance = null;
        public static PersistenceManager PersistenceManager { get { return _sPersistenceManagerInstance; } }

        public static void Initialize(string key, string vector, string salt) {
            _sPersistenceManagerInstance = new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
        }
    }
}
