using System.Collections.Generic;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;

namespace peldador.MedievalToyWars.Analytics
{
    /// <summary>
    /// Follows the scene loads of this session for the close events: which levels were played, the
    /// highest of them, and how many times in a row the current scene was loaded (a level retried
    /// twice counts 3). Nothing is saved, so every session starts from zero. Initialize must run
    /// before the first load, or that load is not counted.
    /// </summary>
    public static class LoadingManagerAdditions
    {
        private static List<LevelIdentification> sLevelsPlayed = new List<LevelIdentification>();

        /// <summary>
        /// Null while no level has been loaded in this session.
        /// </summary>
        public static LevelIdentification HigherLevelPlayed { get; private set; }

        /// <summary>
        /// Distinct levels: replaying a level does not count it again.
        /// </summary>
        public static int NumberOfLevelsPlayed { get { return sLevelsPlayed.Count; } }

        public static int CurrentSceneConsecutiveLoadingCount { get; private set; }

        public static void Initialize()
        {
            LoadingManager.OnEndLoadingLevel += OnEndLoadingLevel;
        }

        /// <summary>
        /// Runs once the new scene is loaded, when LastLoadedScene names the scene that was left.
        /// </summary>
        private static void OnEndLoadingLevel(string loadingLevelName)
        {
            if (loadingLevelName == LoadingManager.LastLoadedScene)
            {
                CurrentSceneConsecutiveLoadingCount++;
            }
            else
            {
                CurrentSceneConsecutiveLoadingCount = 1;
            }

            LevelIdentification levelIdentification = LevelNameProcessor.TryGetLevelIdentification(loadingLevelName);
            if (levelIdentification != null)
            {
                if (!sLevelsPlayed.Contains(levelIdentification))
                {
                    sLevelsPlayed.Add(levelIdentification);
                }

                if (HigherLevelPlayed == null || levelIdentification > HigherLevelPlayed)
                {
                    HigherLevelPlayed = levelIdentification;
                }
            }
        }
    }
}
