using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;


namespace peldador.MedievalToyWars.Views
{
    /// <summary>
    /// End-of-level screen, popped from its pool with a LevelEndedDatapack: the stars won and the
    /// next, retry and map buttons. Each button leaves the level through the loading manager.
    /// </summary>
    [PoolElementDescriptor("Prefabs/Views/LevelEndedView", 1, null)]
    [RestrictNumberOfUsedCollections]
    public class LevelEndedView : IInputReceivable
    {
        #region Serialized fields.

        /// <summary>
        /// In order: the first N are shown for N stars.
        /// </summary>
        [SerializeField]
        private GameObject[] _stars;
        [SerializeField]
        private GameObject _nextButton;
        [SerializeField]
        private GameObject _retryButton;
        [SerializeField]
        private GameObject _mapButton;

        #endregion


        #region Fields.

        private LevelEndedDatapack mDatapack;

        #endregion


        #region Properties.

        /// <summary>
        /// Read by the analytics when the game closes on this screen; the data pack must have
        /// arrived.
        /// </summary>
        public bool HasWon
        {
            get { return mDatapack.Won; }
        }

        #endregion


        #region Unity cycle.

        private void Awake()
        {
            RegisterButtonAction(_nextButton.name,
                                 gameobject => { },
                                 gameobject => GoToNextLevel());
            // As the HUD's restart button, a retry counts for the level's advisors before the
            // scene is loaded again by name.
            RegisterButtonAction(_retryButton.name,
                                 gameobject => { },
                                 gameobject =>
                                 {
                                     RetryCounters.CountOnLevelRetry(mDatapack.LevelIdentification);
                                     LoadingManager.LoadAnotherScene(Application.loadedLevelName);
                                 });
            RegisterButtonAction(_mapButton.name,
                                 gameobject => { },
                                 gameobject => GoToMap());
        }

        public override void OnStart()
        {
        }

        #endregion


        #region Behaviour.

        private void GoToNextLevel()
        {
            LoadingManager.LoadAnotherScene(LevelNameProcessor.GetSceneNameOfLevel(mDatapack.NextLevelToGo));
        }

        private void GoToMap()
        {
            LoadingManager.LoadAnotherScene(Scenes.Map.ToString());
        }

        #endregion


        #region IInputReceivable implementation.

        /// <summary>
        /// The view is pooled, so every star and the next button are set again for each data pack.
        /// A lost level shows no star, and next shows only after a win with a level to go to.
        /// </summary>
        public override void OnDataPackReceived(object dataPack)
        {
            mDatapack = (LevelEndedDatapack)dataPack;

            int numberOfStars = mDatapack.NumberOfStars.HasValue ? (int)mDatapack.NumberOfStars.Value : 0;
            for (int i = 0; i < _stars.Length; i++)
            {
                _stars[i].SetActive(i < numberOfStars);
            }

            _nextButton.SetActive(mDatapack.Won && mDatapack.NextLevelToGo != null);
        }

        /// <summary>
        /// The screen cannot be closed back into the ended level, so Escape goes to the map.
        /// </summary>
        public override bool OnEscapeKeyDown()
        {
            GoToMap();

            return true;
        }

        #endregion
    }
}
