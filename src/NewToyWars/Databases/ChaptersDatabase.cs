/*
 * Holds the Chapter assets loaded from the resources folder built from the scriptable-objects and
 * chapters folder names, and answers lookups over them. LoadAll must run before any other member,
 * because GetChapter, GetAllChapters and the flag search all read the static array it fills, which
 * is null until then.
 */
using System.Linq;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Databases {
    public static class ChaptersDatabase {

        #region Fields

        private static Chapter[] _sChapters;

        #endregion

        #region Static Methods

        public static void LoadAll() {
            _sChapters = Resources.LoadAll<Chapter>(Folders.ScriptableObjects.ToString() + "/" + Folders.Chapters);

            // Each chapter is initialized straight after loading, so later lookups work on
            // initialized chapters.
            _sChapters.ForEach(chapter => {
                chapter.Initialize();
            });
        }

        public static Chapter GetChapter(ChapterIdentification chapterIdentification) {
            // First with a predicate from peldador.Utils; an unknown identification gives whatever
            // that helper returns on no match.
            Chapter chapter = _sChapters.First(lChapter => lChapter.Identification.Equals(chapterIdentification));

            return chapter;
        }

        public static Chapter[] GetAllChapters() {
            return _sChapters;
        }

        /// <summary>
        /// Picks the level to flag: among each chapter's last available level, the one with the
        /// smallest CompareTo distance from the completed level. The strict less-than keeps the
        /// earlier chapter on a tie. Chapters without an available level are skipped, and null
        /// comes back if no chapter has one. Example: distances 4, 1, 1 select the second chapter.
        /// </summary>
        public static LevelIdentification FindNextFlagToPointSearchingThroughtChapters(LevelIdentification completedLevelIdentification, bool includingAccomplished) {
            LevelIdentification flagedLevel = null;
            int minimumDistanceFromCompleted = int.MaxValue;

            foreach (Chapter chapter in GetAllChapters()) {
                LevelIdentification availableLevelIdentification = chapter.GetLastAvailableLevel(includingAccomplished);

                if (availableLevelIdentification != null) {
                    int currentDistance = Mathf.Abs(completedLevelIdentification.CompareTo(availableLevelIdentification));

                    if (currentDistance < minimumDistanceFromCompleted) {
                        minimumDistanceFromCompleted = currentDistance;

                        flagedLevel = availableLevelIdentification;
                    }
                }
            }

            return flagedLevel;
        }

        #endregion

    }
}
