/*
 * Stores and reads saved progress and settings through PersistenceBridge.PersistenceManager, a
 * key-value store addressed by string keys. Each public getter or setter builds its key from a
 * format constant and an identification's ToString text, so a getter finds what its matching
 * setter wrote only while both use the same private key builder. Booleans are kept as integers, 1
 * for true and 0 for false, and read back by comparing with 1. Currency amounts and the app
 * version are floats, and generator timestamps are decimal text. Apart from the version and
 * map-element visibility, a missing key reads as false, zero or level (0, 0, 0).
 */
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Serializables;

namespace peldador.NewToyWars
{
    public static class SaveManager
    {
        /// <summary>
        /// Key formats for the persistent store, with {0} and {1} filled by the Get...Key helpers
        /// below. Changing a format or the way an identification prints changes the key, and values
        /// saved under the old key are then no longer found.
        /// </summary>
        private const string GENERIC_FLAG_ANIMATION_PENDING_IN_LEVEL_KEY_FORMAT = "IsFlagAnimation{0}PendingIn{1}";
        private const string UNLOCKED_START_LEVEL_KEY_FORMAT = "AlreadyUnlockedStartLevel{0}";
        private const string UNLOCKED_START_MAP_ELEMENT_KEY_FORMAT = "AlreadyUnlockedStartMapElement{0}";
        private const string FLAG_TO_FOCUS_KEY = "FlagToFocus";
        private const string ACTUAL_VALUE_OF_CURRENCY_KEY_FORMAT = "ActualValueOfCurrency{0}";
        private const string CURRENCY_GENERATOR_LAST_TIME_USED_KEY_FORMAT = "LastTimeUsed_CurrencyGenerator_{0}";
        private const string MAP_ELEMENT_VISIBLE_KEY_FORMAT = "MapElement_{0}_IsVisible";
        /// <summary>
        /// The prefix differs from the flag format's from the third character on, so a map-element
        /// animation key can never equal a flag animation key.
        /// </summary>
        private const string MAP_ELEMENT_ANIMATION_PENDING_KEY_FORMAT = "IsAnimation{0}PendingIn{1}";
        private const string GROUP_CONSTRAINT_KEY_FORMAT = "GroupConstraintIsFree_{0}";
        private const string DURABLE_GOOD_IS_BUYED = "IsGoodBuyed_{0}";

        private const string IS_MUTED_KEY = "IsMuted";

        private const string ACTUAL_VERSION_KEY = "Version";

        private static string GetLevelIdentifierPart(LevelIdentification levelIdentification)
        {
            return levelIdentification.ToString();
        }

        private static string GetMapElementPart(MapElementIdentification mapElementIdentification)
        {
            return mapElementIdentification.ToString();
        }

        /// <summary>
        /// Keyed per chapter, so each chapter has one start-level unlock flag.
        /// </summary>
        private static string GetUnlockedStartLevelKey(ChapterIdentification chapterIdentification)
        {
            return string.Format(UNLOCKED_START_LEVEL_KEY_FORMAT, chapterIdentification.ToString());
        }

        private static string GetUnlockedStartMapElementKey(MapElementIdentification mapElementIdentification)
        {
            return string.Format(UNLOCKED_START_MAP_ELEMENT_KEY_FORMAT, mapElementIdentification.ToString());
        }

        /// <summary>
        /// Uses the identifier text exactly as given, so "Gold" gives the key
        /// "ActualValueOfCurrencyGold".
        /// </summary>
        private static string GetActualValueOfCurrencyKey(string currencyIdentifier)
        {
            return string.Format(ACTUAL_VALUE_OF_CURRENCY_KEY_FORMAT, currencyIdentifier);
        }

        private static string GetCurrencyGeneratorLastUsedKey(MapElementIdentification currencyGeneratorIdenfication)
        {
            return string.Format(CURRENCY_GENERATOR_LAST_TIME_USED_KEY_FORMAT, GetMapElementPart(currencyGeneratorIdenfication));
        }

        private static string GetMapElementIsVisibleKey(MapElementIdentification mapElementIdentification)
        {
            return string.Format(MAP_ELEMENT_VISIBLE_KEY_FORMAT, GetMapElementPart(mapElementIdentification));
        }

        /// <summary>
        /// Passes the LevelIdentification itself, and string.Format calls its ToString, which gives
        /// the same text GetLevelIdentifierPart would.
        /// </summary>
        private static string GetGroupConstraintKey(LevelIdentification levelIdentification)
        {
            return string.Format(GROUP_CONSTRAINT_KEY_FORMAT, levelIdentification);
        }

        private static string GetPendingAnimationKey(LevelIdentification levelIdentification, FlagAnimationType flagAnimationType)
        {
            return string.Format(GENERIC_FLAG_ANIMATION_PENDING_IN_LEVEL_KEY_FORMAT, flagAnimationType, levelIdentification);
        }

        private static string GetPendingAnimationKey(MapElementIdentification mapElementIdentification, string mapElementAnimationsType)
        {
            // Type comes first, then the element, so the animation type "Open" gives
            // "IsAnimationOpenPendingIn" followed by the element's text.
            return string.Format(MAP_ELEMENT_ANIMATION_PENDING_KEY_FORMAT, mapElementAnimationsType, mapElementIdentification);
        }

        private static string GetDurableGoodIsBuyedKey(DurableGood durableGood)
        {
            // Keyed by GetIdentification rather than ToString, so goods that report the same
            // identification share one purchase flag.
            return string.Format(DURABLE_GOOD_IS_BUYED, durableGood.GetIdentification());
        }

        public static LevelIdentification GetFlagToFocus()
        {
            // When nothing is stored, the default is level (0, 0, 0) turned into text and parsed
            // like a saved value, so FromStringValue must accept what LevelIdentification.ToString
            // produces.
            string levelIdentificationString = PersistenceBridge.PersistenceManager.GetString(FLAG_TO_FOCUS_KEY, new LevelIdentification(0, 0, 0).ToString());
            return LevelIdentification.FromStringValue(levelIdentificationString);
        }

        //========================= OBTER BOOLEANO DE INT
        public static bool AlreadyUnlockedStartLevel(ChapterIdentification chapterIdentification)
        {
            // Only a stored 1 counts as unlocked. A missing key falls back to 0, and any other
            // number also reads as false.
            return PersistenceBridge.PersistenceManager.GetInt32(GetUnlockedStartLevelKey(chapterIdentification), 0) == 1;
        }

        public static bool AlreadyUnlockedStartMapElement(MapElementIdentification mapElementIdentification)
        {
            return PersistenceBridge.PersistenceManager.GetInt32(GetUnlockedStartMapElementKey(mapElementIdentification), 0) == 1;
        }

        //========================== OBTER FLOAT
        public static float GetValueOfCurrency(string currencyIdentifier)
        {
            return PersistenceBridge.PersistenceManager.GetFloat(GetActualValueOfCurrencyKey(currencyIdentifier), 0f);
        }

        public static bool IsMapElementVisible(MapElementIdentification mapElementIdentification)
        {
            // The database entry is looked up before the saved value is read, so the element must
            // be in MapElementsDatabase even after its visibility has been saved.
            MapElement mapElement = MapElementsDatabase.Instance.Entries[mapElementIdentification];
            // Elements with nothing saved report their DefaultVisibilityState. A saved 1 or 0
            // overrides it.
            return PersistenceBridge.PersistenceManager.GetInt32(GetMapElementIsVisibleKey(mapElementIdentification), mapElement.DefaultVisibilityState ? 1 : 0) == 1;
        }

        public static long GetLastTimeUsedCurrencyGenerator(MapElementIdentification currencyGeneratorIdentification)
        {
            long lastTimeUsed;

            // Timestamps are stored as the decimal text that SetLastTimeUsedCurrencyGenerator
            // writes, and a generator with no entry falls back to "0".
            string lastTimeUsedString = PersistenceBridge.PersistenceManager.GetString(GetCurrencyGeneratorLastUsedKey(currencyGeneratorIdentification), 0L.ToString());

            // long.TryParse sets lastTimeUsed to 0 when the text cannot be parsed, so unreadable
            // text reads the same as a generator never used.
            bool successful = long.TryParse(lastTimeUsedString, out lastTimeUsed);

            return lastTimeUsed;

        }

        public static bool IsGroupConstraintFree(LevelIdentification levelIdentification)
        {
            return PersistenceBridge.PersistenceManager.GetInt32(GetGroupConstraintKey(levelIdentification), 0) == 1;
        }
        
        public static bool IsDurableGoodBuyed(DurableGood durableGood)
        {
            return PersistenceBridge.PersistenceManager.GetInt32(GetDurableGoodIsBuyedKey(durableGood), 0) == 1;
        }

        public static bool IsMuted()
        {
            return PersistenceBridge.PersistenceManager.GetInt32(IS_MUTED_KEY, 0) == 1;
        }

        public static float GetVersion()
        {
            // Until SetVersion has run, this returns the version from BundleIdentifierDatabase, so
            // the result alone cannot tell a saved version from an unsaved one.
            return PersistenceBridge.PersistenceManager.GetFloat(ACTUAL_VERSION_KEY,BundleIdentifierDatabase.Instance.Entries.Version);
        }
        
        public static void SetFlagToFocus(LevelIdentification levelIdentification)
        {
            // Saved as text and turned back into a level by LevelIdentification.FromStringValue in
            // GetFlagToFocus.
            PersistenceBridge.PersistenceManager.SetString(FLAG_TO_FOCUS_KEY, levelIdentification.ToString());
        }
        
        //============================== SET BOOLEANOS -> INT

        public static void SetAlreadyUnlockedStartLevel(ChapterIdentification chapterIdentification, bool unlocked)
        {
            // Writes 0 for false instead of deleting the key, unlike SetIsPendingAnimation.
            PersistenceBridge.PersistenceManager.SetInt32(GetUnlockedStartLevelKey(chapterIdentification), unlocked ? 1 : 0);
        }

        public static void SetAlreadyUnlockedStartMapElement(MapElementIdentification mapElementIdentification, bool unlocked)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetUnlockedStartMapElementKey(mapElementIdentification), unlocked ? 1 : 0);
        }

        //============================== SET FLOAT
        public static void SetValueOfCurrency(string currencyIdentifier, float value)
        {
            PersistenceBridge.PersistenceManager.SetFloat(GetActualValueOfCurrencyKey(currencyIdentifier), value);
        }

        public static void SetIsMapElementVisible(MapElementIdentification mapElementIdentification, bool unlocked)
        {
            // True stores 1 and false stores 0, and either overrides the element's
            // DefaultVisibilityState in IsMapElementVisible from then on.
            PersistenceBridge.PersistenceManager.SetInt32(GetMapElementIsVisibleKey(mapElementIdentification), unlocked ? 1 : 0);
        }

        public static void SetLastTimeUsedCurrencyGenerator(MapElementIdentification currencyGeneratorIdentification, long ticks)
        {
            // Decimal text of the tick count is the only form GetLastTimeUsedCurrencyGenerator can
            // parse back into a long.
            PersistenceBridge.PersistenceManager.SetString(GetCurrencyGeneratorLastUsedKey(currencyGeneratorIdentification), ticks.ToString());
        }

        public static void SetGroupConstraintFree(LevelIdentification levelIdentification, bool isFree)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetGroupConstraintKey(levelIdentification), isFree ? 1 : 0);
        }

        public static void SetDurableGoodBuyed(DurableGood durableGood, bool isBuyed)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetDurableGoodIsBuyedKey(durableGood), isBuyed ? 1 : 0);
        }
        
        //======================================== GET -> BOOL
        
        public static bool IsPendingAnimation(LevelIdentification levelIdentification, FlagAnimationType flagAnimationType)
        {
            // A missing key reads as 0, so an animation counts as pending only while
            // SetIsPendingAnimation has left a 1 under its key.
            return PersistenceBridge.PersistenceManager.GetInt32(GetPendingAnimationKey(levelIdentification, flagAnimationType), 0) == 1;
        }

        public static bool IsPendingAnimation(MapElementIdentification mapElementIdentification, string mapElementAnimationsType)
        {
            return PersistenceBridge.PersistenceManager.GetInt32(GetPendingAnimationKey(mapElementIdentification, mapElementAnimationsType), 0) == 1;
        }
        
        //===============================================SETAR INT -> BOOL
        public static void SetIsPendingAnimation(LevelIdentification levelIdentification, FlagAnimationType flagAnimationType, bool isPending)
        {
            string levelInMapFlagAnimation = GetPendingAnimationKey(levelIdentification, flagAnimationType);

            // Clearing deletes the key instead of storing 0. Reads treat a missing key as not
            // pending, so finished animations leave no entries in the store.
            if (isPending)
            {
                PersistenceBridge.PersistenceManager.SetInt32(levelInMapFlagAnimation, 1);
            }
            else
            {
                PersistenceBridge.PersistenceManager.DeleteKey(levelInMapFlagAnimation);
            }
        }
        
        public static void SetIsPendingAnimation(MapElementIdentification mapElementIdentification, string mapElementAnimationsType, bool isPending)
        {
            string mapElementAnimation = GetPendingAnimationKey(mapElementIdentification, mapElementAnimationsType);

            if (isPending)
            {
                PersistenceBridge.PersistenceManager.SetInt32(mapElementAnimation, 1);
            }
            else
            {
                // Uses the same delete-on-clear rule as the flag overload, and the same
                // missing-key-as-false reading.
                PersistenceBridge.PersistenceManager.DeleteKey(mapElementAnimation);
            }
        }
        
        //==================== SAVE UTILITIES
        public static void SetIsMuted(bool isMuted)
        {
            PersistenceBridge.PersistenceManager.SetInt32(IS_MUTED_KEY, isMuted ? 1 : 0);
        }
        
        
        //==================Versão atual do app 
        
        public static void SetVersion(float version)
        {
            // Once this is written, GetVersion returns this value instead of the bundled one, and
            // HasVersionSetted turns true.
            PersistenceBridge.PersistenceManager.SetFloat(ACTUAL_VERSION_KEY, version);
        }
        
        public static bool HasVersionSetted()
        {
            // Tests whether the key exists, which GetVersion cannot show because it returns the
            // bundled version when nothing is saved.
            return PersistenceBridge.PersistenceManager.HasKey(ACTUAL_VERSION_KEY);
        }
        
        
    }
}
