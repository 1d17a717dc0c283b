/*
 * Applies the starting unlocks configured in the LevelsToStart entries: first levels, groups or
 * chapters, then map elements. Each handled identification is recorded in SaveManager, so a later
 * StartAll call skips it and never unlocks it a second time.
 */
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Databases {
    public class LevelsToStartDatabase : BaseDatabase<LevelsToStart> {

		#region Fields

		private static LevelsToStartDatabase _sInstance;

		#endregion

		#region Construtors

		private LevelsToStartDatabase() {

		}

		#endregion

		#region Properties

		public static LevelsToStartDatabase Instance {
			get {
				return _sInstance;
			}
		}

		#endregion

		#region Static Methods

		public static void Initialize() {
			if (_sInstance == null) {
				_sInstance = new LevelsToStartDatabase();
			}
		}

		#endregion

		#region Methods

		public void StartAll() {
			// Without an entries asset, only a warning is logged and nothing unlocks.
			if (Entries == null) {
				Debug.LogWarning("Não existe um objeto de LevelsToStart! Crie um para configurar levels iniciais!");

				return;
			}

			//LEVELS
			if (Entries.IdentificationsToUnlock != null) {
				foreach (ChapterIdentification identificationToUnlock in Entries.IdentificationsToUnlock) {
					if (SaveManager.AlreadyUnlockedStartLevel(identificationToUnlock) == false) {
						// A level identification is unlocked directly. A group, or any other
						// chapter identification, has its levels shown and the first possible one
						// unlocked.
						if (identificationToUnlock is LevelIdentification) {
							MapUnlocker.TryUnlockLevel((LevelIdentification)identificationToUnlock);
						}
						else if (identificationToUnlock is GroupIdentification) {
							MapUnlocker.ShowLevelsAndTryUnlockFirstPossible((GroupIdentification)identificationToUnlock);
						}
						else {
							MapUnlocker.ShowLevelsAndTryUnlockFirstPossible(identificationToUnlock);
						}

						// The flag is set whatever the unlock call did, so this identification is
						// not handled again on later runs.
						SaveManager.SetAlreadyUnlockedStartLevel(identificationToUnlock, true);
					}
				}
			}

			//MAP ELEMENTS
			if (Entries.MapElementsToUnlock != null) {
				foreach (MapElementIdentification elementToUnlock in Entries.MapElementsToUnlock) {
					// The && short-circuits, so an element already marked is left alone. The
					// element is unlocked and marked only when making it visible returns true; a
					// false result leaves it unmarked, so a later run tries again.
					if ((SaveManager.AlreadyUnlockedStartMapElement(elementToUnlock) == false) && (MapUnlocker.SetIsMapElementVisible(elementToUnlock, true) == true)) {
						MapUnlocker.UnlockMapElement(elementToUnlock);

						SaveManager.SetAlreadyUnlockedStartMapElement(elementToUnlock, true);
					}
				}
			}
		}

		#endregion

	}
}
