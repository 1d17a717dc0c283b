/*
 * Currency that counts the stars earned in one chapter, with a limit of three per level.
 * Initialize rebuilds both figures from saved level states through Refresh. After that,
 * UpdateValue adjusts the count by the change in a level's stars, so it stays current without a
 * rescan. Both figures live only in memory.
 */
using UnityEngine;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Finance {
	public class ChapterCurrencyType : BaseCurrencyType, IInitializableCurrencyType {
        #region Properties

		[SerializeField]
		private ChapterIdentification _chapterIdentification;

		public ChapterIdentification ChapterIdentification {
			get {
				return _chapterIdentification;
			}
		}

        #endregion

        #region Fields

        private int _mActualValue;
        private int _mLimit;

        #endregion

        #region Properties

        #region Public Properties

        public int Limit {
            get {
                return _mLimit;
            }
        }

        #endregion

        #region Protected Properties


        #endregion

        #endregion

        #region Methods

        #region Public Methods

        public void Initialize() {
            Refresh();
        }
        
        /// <summary>
        /// Adds the difference in stars, using the enum values as numbers. Going from 1 to 3 stars
        /// adds 2. With no previous result all new stars count, so 2 stars add 2. Fewer stars than
        /// before give a negative increment.
        /// </summary>
        public void UpdateValue(LevelIdentification completedLevelIdentification, NumberOfStars? oldNumberOfStars, NumberOfStars newNumberOfStars) {
            int incrementToValue;
            if (oldNumberOfStars.HasValue) {
                incrementToValue = (int)newNumberOfStars - (int)oldNumberOfStars.Value;
            }
            else {
                incrementToValue = (int)newNumberOfStars;
            }

            _mActualValue += incrementToValue;
        }

        #endregion

        #region Private Methods

        private void Refresh() {
            _mActualValue = 0;
            _mLimit = 0;

            var identifications = ChaptersDatabase.GetChapter(_chapterIdentification).GetAllLevels();
            foreach (LevelIdentification levelIdentification in identifications) {
                // Three per level, so a chapter of 5 levels has a limit of 15.
                _mLimit += 3;

                LevelStateContainer levelStateContainer = LevelStateManager.GetLevelState(levelIdentification);
                if (levelStateContainer.LevelState == LevelStates.Accomplished) {
                    // An accomplished level must have a star count, because .Value on an empty
                    // nullable throws InvalidOperationException.
                    NumberOfStars numberOfStars = levelStateContainer.NumberOfStars.Value;

                    if ((int)numberOfStars > 0) {
                        _mActualValue += (int)numberOfStars;
                    }
                }
            }
        }

        #endregion

        #region Protected Methods

        public override float GetValue() {
            return _mActualValue;
        }

        #endregion

        #endregion
    }
}
