/*
 * Singleton over the Factions entries of BaseDatabase, with no members beyond the instance.
 * Initialize creates it once, later calls keep the first instance, and Instance is null before the
 * first call.
 */
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Databases {
    public class FactionsDatabase : BaseDatabase<Factions> {

		#region Fields

		private static FactionsDatabase _sInstance;

		#endregion

		#region Construtors

		private FactionsDatabase() {

		}

		#endregion

		#region Properties

		public static FactionsDatabase Instance {
			get {
				return _sInstance;
			}
		}

		#endregion

		#region Static Methods

		public static void Initialize() {
			if (_sInstance == null) {
				_sInstance = new FactionsDatabase();
			}
		}

		#endregion

	}
}
