/*
 * Loads a Level asset on demand from a resources path. The path is made of the scriptable-objects
 * and levels folder names, followed by the chapter, group and level ids. GetLevel only forwards to
 * TryGetLevel.
 */
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Databases {
    public static class LevelsDatabase {

		#region Static Methods

		public static Level GetLevel(LevelIdentification levelIdentification) {
			var level = TryGetLevel(levelIdentification);

			return level;
		}

		public static Level TryGetLevel(LevelIdentification levelIdentification) {
			// Resources.Load returns null when no asset sits at that path. For example, chapter 1,
			// group 2, level 3 is looked up under .../1/2/3.
			var level = Resources.Load<Level>(Folders.ScriptableObjects.ToString() + "/" + Folders.Levels + "/" + levelIdentification.ChapterId + "/" + levelIdentification.GroupId + "/" + levelIdentification.LevelId);

			return level;
		}

		#endregion

	}
}
