/*
 * Persists each level's state and star count as integers under keys built from the level
 * identification, and rebuilds them into LevelStateContainer values. A missing state reads as
 * Blocked. Writing a state notifies the optional Notifier. When stars are gained, or a level stops
 * being accomplished, the chapter currency is adjusted from the old star count to the new one and
 * the stars are rewritten. Reads always go back to PersistenceManager, so every container is a
 * snapshot.
 */
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;
using static peldador.NewToyWars.PersistenceBridge;
using peldador.NewToyWars.Finance;

namespace peldador.NewToyWars.Levels {
    /// <summary>
    /// Read-only snapshot of a level's state and optional star count, fixed at construction.
    /// </summary>
    public class LevelStateContainer {
        private LevelStates _mLevelState;
        private NumberOfStars? _mNumberOfStars;

        public LevelStateContainer(LevelStates levelState)
            : this(levelState, null) {
        }

        public LevelStateContainer(LevelStates levelState, NumberOfStars? numberOfStars) {
            this.LevelState = levelState;
            this.NumberOfStars = numberOfStars;
        }

        public LevelStates LevelState {
            get {
                return this._mLevelState;
            }
            private set {
                this._mLevelState = value;
            }
        }

        public NumberOfStars? NumberOfStars {
            get {
                return this._mNumberOfStars;
            }
            private set {
                this._mNumberOfStars = value;
            }
        }
    }

    public static class LevelStateManager {
        /// <summary>
        /// The level identification's ToString fills the {0} slot in both key formats.
        /// </summary>
        private const string STATE_OF_LEVEL_KEY_FORMAT = "StateOfLevel{0}";
        private const string NUMBER_OF_STARS_IN_LEVEL_KEY_FORMAT = "NumberOfStarsInLevel{0}";

        public static ILevelStateNotifier Notifier {
            get;
            set;
        }

        private static string GetLevelIdentifierPart(LevelIdentification levelIdentification) {
            return levelIdentification.ToString();
        }

        private static string GetStateOfLevelKey(LevelIdentification levelIdentification) {
            return string.Format(STATE_OF_LEVEL_KEY_FORMAT, GetLevelIdentifierPart(levelIdentification));
        }

        private static string GetNumberOfStarsInLevelKey(LevelIdentification levelIdentification) {
            return string.Format(NUMBER_OF_STARS_IN_LEVEL_KEY_FORMAT, GetLevelIdentifierPart(levelIdentification));
        }

        /// <summary>
        /// Writes the star count and then tells the Notifier, if one is set.
        /// </summary>
        private static void SetLevelStars(LevelIdentification levelIdentification, NumberOfStars numberOfStars) {
            PersistenceManager.SetInt32(GetNumberOfStarsInLevelKey(levelIdentification), (int) numberOfStars);
            if (Notifier != null) { 
                Notifier.OnSetStars(levelIdentification, numberOfStars);
            }
        }

        /// <summary>
        /// Reads the previous snapshot before overwriting, because the star comparison and the
        /// currency update both need it.
        /// </summary>
        private static void SetLevelStateInternal(LevelIdentification levelIdentification, LevelStates levelState, NumberOfStars? numberOfStars) {
            var previous = GetLevelState(levelIdentification);
            NumberOfStars actualNumberOfStars = NumberOfStars.Zero;
            // Only Accomplished takes a star count, and it reads Value, so Accomplished must come
            // with stars. Every other state records Zero.
            if(levelState == LevelStates.Accomplished) {
                actualNumberOfStars = numberOfStars.Value;
            }
            PersistenceManager.SetInt32(GetStateOfLevelKey(levelIdentification), (int) levelState);
            if (Notifier != null) { 
                Notifier.OnSetState(levelIdentification, levelState);
            }
            // Example: previously Accomplished with Two, now Accomplished with One: One is not
            // greater, so nothing changes and stars never drop while the level stays accomplished.
            // Previously Accomplished with Two, now Available: the currency goes from Two to Zero,
            // and Zero is stored.
            if ((levelState == LevelStates.Accomplished && (!previous.NumberOfStars.HasValue || actualNumberOfStars > previous.NumberOfStars.Value)) ||
                (previous.LevelState == LevelStates.Accomplished && levelState != previous.LevelState)) {
                var currency = CurrencyManager.Instance.GetCurrencyFromChapter(levelIdentification);
                currency.UpdateValue(levelIdentification, previous.NumberOfStars, actualNumberOfStars);
                SetLevelStars(levelIdentification, actualNumberOfStars);
            }
        }

        public static LevelStateContainer GetLevelState(LevelIdentification levelIdentification) {
            // States are read first, and stars only for Accomplished, so a stale star key is
            // ignored for other states.
            var levelState = (LevelStates) PersistenceManager.GetInt32(GetStateOfLevelKey(levelIdentification), (int) LevelStates.Blocked);
            NumberOfStars? numberOfStars = null;
            if(levelState == LevelStates.Accomplished) {
                var numberOfStarsKey = GetNumberOfStarsInLevelKey(levelIdentification);
                var defaultValue = 0;
                var numberOfStarsInt = PersistenceManager.GetInt32(numberOfStarsKey, defaultValue);
                // A stored or missing 0 gives a null star count rather than a value.
                if(numberOfStarsInt != defaultValue) {
                    numberOfStars = (NumberOfStars) numberOfStarsInt;
                }
            }
            return new LevelStateContainer(levelState, numberOfStars);
        }

        public static void SetLevelState(LevelIdentification levelIdentification, LevelStates levelState) {
            SetLevelStateInternal(levelIdentification, levelState, null);
        }

        public static void SetLevelState(LevelIdentification levelIdentification, LevelStates levelState, NumberOfStars numberOfStars) {
            SetLevelStateInternal(levelIdentification, levelState, numberOfStars);
        }
    }
}
