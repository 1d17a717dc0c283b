/*
 * Singleton over the MapElements entries of BaseDatabase. Initialize creates it once, repeated
 * calls keep the first instance, and Instance is null until the first call.
 */
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Databases {
    public class MapElementsDatabase : BaseDatabase<MapElements> {

		#region Fields

		private static MapElementsDatabase _sInstance;

		#endregion

		#region Construtors

		private MapElementsDatabase() {

		}

		#endregion

		#region Properties

		public static MapElementsDatabase Instance {
			get {
				return _sInstance;
			}
		}

		#endregion

		#region Static Methods

		public static void Initialize() {
			if (_sInstance == null) {
				_sInstance = new MapElementsDatabase();
			}
		}

		#endregion

	}
}
