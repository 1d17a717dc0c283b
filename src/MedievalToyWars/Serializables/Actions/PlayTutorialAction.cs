/*
 * A level-start action that shows a configured tutorial and clears its needs-to-play flag after a
 * win. Run subscribes to the controller's end-game event and records whether the tutorial is still
 * needed. When it is, Run loads the tutorial view and adds it as the top layer if the retry
 * counter reads zero or has been reached. OnEndGame marks the tutorial as played on a win, and
 * OnLevelEnded removes the subscription, so each Run needs a matching OnLevelEnded.
 */
using peldador.MedievalToyWars.TutorialSystem;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables.Actions;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class PlayTutorialAction : ILevelStartedAction
    {
        #region Inspector

        [SerializeField]
        private Tutorials _tutorialToPlay;

        #endregion

        /// <summary>
        /// This is set in Run from NeedsToPlayTutorial. It stays true even when the retry counter
        /// keeps the view from loading, so a win still clears the tutorial flag.
        /// </summary>
        private bool mShowedTutorial;

        [HideInInspector]
        public Tutorials TutorialToPlay
        {
            set { _tutorialToPlay = value; }
            get { return _tutorialToPlay; }
        }

        [HideInInspector]
        public bool NeedsToPlayTutorial
        {
            get { return TutorialManager.NeedsToPlayTutorial(_tutorialToPlay); }
        }

        public void Run(BaseLevelController baseLevelController)
        {
            baseLevelController.OnEndGame += OnEndGame;
            mShowedTutorial = NeedsToPlayTutorial;
            if (mShowedTutorial)
            {
                // The view is shown when this counter reads zero or has been reached. Otherwise
                // the level starts without it.
                if (RetryCounters.LevelRetryCounter.GetCounter(
                    "RETRIES_TO_SHOW_TUTORIAL_COUNTER") == 0 ||
                    RetryCounters.LevelRetryCounter.IsCounterReached(
                        "RETRIES_TO_SHOW_TUTORIAL_COUNTER"))
                {
                    var tutorialInstance =
                        ViewLoader.Instance.LoadView(
                            ViewsNames.TutorialView);
                    Utils.LayerSystem.LayerManager.Instance
                        .AddLayerOnTop(tutorialInstance,
                            true,
                            new Views.TutorialDatapack(
                                _tutorialToPlay), false);
                }
            }
        }

        private void OnEndGame(bool won, NumberOfStars? numberOfStars,
            LevelIdentification nextLevelToGo)
        {
            if (won && mShowedTutorial)
            {
                TutorialManager.SetNeedsToPlayTutorial(_tutorialToPlay, false);
            }
        }

        public void OnLevelEnded(BaseLevelController baseLevelController)
        {
            baseLevelController.OnEndGame -= OnEndGame;
        }
    }
}
