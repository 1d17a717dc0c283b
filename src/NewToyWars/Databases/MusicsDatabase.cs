/*
 * Singleton over the Musics entries. Unlike the other databases here, its constructor is public
 * and Initialize has no null check, so every call replaces Instance with a new object.
 */
using peldador;
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Databases {
	public class MusicsDatabase : BaseDatabase<Musics> {

		#region Fields

		private static MusicsDatabase _sInstance;

		#endregion

		#region Construtors

		public MusicsDatabase() {

		}

		#endregion

		#region Properties

		public static MusicsDatabase Instance {
			get {
				return _sInstance;
			}
		}

		#endregion

		#region Static Methods

		public static void Initialize() {
			_sInstance = new MusicsDatabase();
		}

		#endregion

	}
}
