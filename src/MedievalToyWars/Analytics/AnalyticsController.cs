/*
 * Turns game state into analytics events and forwards every event to AnalyticsManager. While a
 * level is being played, ListenToLevelController stores that level's controller and identification
 * in static fields, increments the persisted try counters, and subscribes OnWinGame, which reports
 * first-time completions. UnlistenToLevelController, given the same controller, detaches the
 * handler and clears the fields. ReportGameClosedEvents reads the top layer and the gnome state to
 * build a ClosedTheGame event and a one-time FinishedFirstSession event, and
 * TryReportOpenedGameAfterDaysEvent reports a snapshot of currencies and lifetime counters at most
 * once per day.
 */
using peldador.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Analytics
{
    public static class AnalyticsController
    {
        /// <summary>
        /// Both fields describe the level currently being played; OnWinGame reads
        /// sCurrentLevelIdentification, so it relies on ListenToLevelController having set it.
        /// </summary>
        private static BaseLevelController sCurrentLevelController = null;
        private static LevelIdentification sCurrentLevelIdentification = null;

        /// <summary>
        /// Each call counts as one try. While a level's tries still need counting, its persisted
        /// counter grows by one, so a counter at 2 becomes 3; the three-star counter is incremented
        /// the same way, independently.
        /// </summary>
        public static void ListenToLevelController(BaseLevelController levelController, LevelIdentification levelIdentification)
        {
            sCurrentLevelController = levelController;
            sCurrentLevelIdentification = levelIdentification;
            // Paired with the -= in UnlistenToLevelController; a controller that is never
            // unlistened keeps this handler attached.
            sCurrentLevelController.OnWinGame += OnWinGame;

            if (SaveManagerAdditions.NeedsToCountTriesToBeatLevel(sCurrentLevelIdentification))
            {
                SaveManagerAdditions.SetNumberOfTriesNeededToBeatLevel(sCurrentLevelIdentification, 
                    SaveManagerAdditions.GetNumberOfTriesNeededToBeatLevel(sCurrentLevelIdentification) + 1);
            }

            if (SaveManagerAdditions.NeedsToCountTriesToBeatLevelWith3Stars(sCurrentLevelIdentification))
            {
                SaveManagerAdditions.SetNumberOfTriesNeededToBeatLevelWith3Stars(sCurrentLevelIdentification, 
                    SaveManagerAdditions.GetNumberOfTriesNeededToBeatLevelWith3Stars(sCurrentLevelIdentification) + 1);
            }
        }

        /// <summary>
        /// Unsubscribes from the controller passed in, not from the stored one, and then clears
        /// both fields.
        /// </summary>
        public static void UnlistenToLevelController(BaseLevelController levelController)
        {
            levelController.OnWinGame -= OnWinGame;
            sCurrentLevelController = null;
            sCurrentLevelIdentification = null;
        }

        /// <summary>
        /// Both Log methods pass straight through to AnalyticsManager, so game code sends every
        /// event through this class.
        /// </summary>
        public static void LogEvent(BaseAnalyticsEvent analyticsEvent)
        {
            AnalyticsManager.LogEvent(analyticsEvent);
        }

        public static void LogEventWithParameters(BaseParametrizedEvent analyticsEvent)
        {
            AnalyticsManager.LogEventWithParameters(analyticsEvent);
        }

        /// <summary>
        /// Builds the closing event from whatever is on screen right before the game closes, and
        /// also sends FinishedFirstSession the first time this runs for a save.
        /// </summary>
        public static void ReportGameClosedEvents()
        {
            LevelIdentification higherLevelPlayed = LoadingManagerAdditions.HigherLevelPlayed;
            string sceneWhenTheGameWasClosed = Application.loadedLevelName;

            bool levelEnded = false;
            bool? previousLevelWon = null;
            string previousLayerName = null;
            int currentSceneConsecutiveLoadingCount = LoadingManagerAdditions.CurrentSceneConsecutiveLoadingCount;

            // With the level-ended screen on top, the closing event records win or loss instead of
            // a layer name; otherwise it records the type name of the top layer's
            // IInputReceivable. With no top layer, previousLayerName stays null, and ClosedTheGame
            // reports that as NoTopLayer.
            if (LayerManager.Instance.GetCurrentTopLayer() != null)
            {
                IInputReceivable inputReceivable = LayerManager.Instance.GetCurrentTopLayer().GetComponent<IInputReceivable>();
                LevelEndedView levelEndedView = inputReceivable as LevelEndedView;
                if (levelEndedView != null)
                {
                    levelEnded = true;
                    previousLevelWon = levelEndedView.HasWon;
                }
                else
                {
                    previousLayerName = inputReceivable.GetType().Name;
                }
            }

            // sawAGnome has three states: true when a gnome spawned in this playthrough, false
            // when none spawned although the cooldown had ended, and null while the gnome was
            // still in cooldown. wasGnomeAvailable is true in the first two states.
            bool? sawAGnome = null;
            bool spawnedGnomeInThisPlayThrough = GnomeAppearanceManager.SpawnedGnomeInThisPlayThrough();
            bool wasGnomeAvailable = !GnomeAppearanceManager.IsInCooldown() || spawnedGnomeInThisPlayThrough;
            if (spawnedGnomeInThisPlayThrough)
            {
                sawAGnome = true;
            }
            else if (!GnomeAppearanceManager.IsInCooldown())
            {
                sawAGnome = false;
            }

            bool wasNextLevelVideoLocked = false;
            bool wasNextLevelDiamondLocked = false;

            ClosedTheGame closedTheGame = null;
            if (levelEnded)
            {
                // previousLevelWon always has a value here, because it is assigned together with
                // levelEnded.
                closedTheGame = ClosedTheGame.CreateFromLevelEnded(
                    LoadingManagerAdditions.NumberOfLevelsPlayed, sceneWhenTheGameWasClosed,
                    previousLevelWon.Value, currentSceneConsecutiveLoadingCount, sawAGnome,
                    wasGnomeAvailable, wasNextLevelVideoLocked, wasNextLevelDiamondLocked);
            }
            else
            {
                closedTheGame = new ClosedTheGame(LoadingManagerAdditions.NumberOfLevelsPlayed, 
                                                  sceneWhenTheGameWasClosed, previousLayerName,
                                                  currentSceneConsecutiveLoadingCount, sawAGnome,
                                                  wasGnomeAvailable, wasNextLevelVideoLocked, wasNextLevelDiamondLocked);
            }

            LogEventWithParameters(closedTheGame);

            // The flag is persisted before logging, so the first-session event is sent at most
            // once, even if this method runs again.
            if (!SaveManagerAdditions.HasBroadcastedFirstSessionEvent())
            {
                SaveManagerAdditions.SetHasBroadcastedFirstSessionEvent(true);

                FinishedFirstSession finishedFirstSessionEvent = null;
                if (levelEnded)
                {
                    finishedFirstSessionEvent = FinishedFirstSession.CreateFromLevelEnded(
                        LoadingManagerAdditions.NumberOfLevelsPlayed,
                        higherLevelPlayed, sceneWhenTheGameWasClosed, previousLevelWon.Value);
                }
                else
                {
                    finishedFirstSessionEvent = new FinishedFirstSession(
                        LoadingManagerAdditions.NumberOfLevelsPlayed,
                        higherLevelPlayed, sceneWhenTheGameWasClosed, previousLayerName);
                }

                LogEventWithParameters(finishedFirstSessionEvent);
            }
        }

        /// <summary>
        /// Tries are reported the first time the level is accomplished. Three stars are checked
        /// whatever the result.
        /// </summary>
        private static void OnWinGame(LevelFinishResult levelFinishResult, NumberOfStars numberOfStars)
        {
            // On the first Accomplish, the need-to-count flag is cleared before logging, so the
            // tries event carries whole days since the first session and is never sent again for
            // this level.
            if (levelFinishResult == LevelFinishResult.Accomplish)
            {
                if (SaveManagerAdditions.NeedsToCountTriesToBeatLevel(sCurrentLevelIdentification))
                {
                    SaveManagerAdditions.SetNeedsToCountTriesToBeatLevel(sCurrentLevelIdentification, false);
                    LogEventWithParameters(
                        new NumberOfTriesNeededToBeatLevelForTheFirstTime(sCurrentLevelIdentification,
                                                                          GetNumberOfDaysSinceFirstSession())
                    );
                }

                // FinishedLevel decides whether this level still needs broadcasting. The event
                // carries lifetime diamond income by source and spending by category, with hats
                // and cannons added into one figure.
                if (FinishedLevel.NeedsToBroadcast(sCurrentLevelIdentification))
                {
                    LogEventWithParameters(
                        new FinishedLevel(sCurrentLevelIdentification,
                                          ValuesAccountant.GetTotalDiamondsEarnedFromEnemies(),
                                          ValuesAccountant.GetTotalDiamondsEarnedFromMines(),
                                          ValuesAccountant.GetTotalDiamondsEarnedFromGnomes(),
                                          ValuesAccountant.GetTotalDiamondsEarnedFromVideos(),
                                          ValuesAccountant.GetTotalDiamondsEarnedFromInApp(),
                                          ValuesAccountant.GetTotalDiamondsEverSpentWithSkip(),
                                          ValuesAccountant.GetTotalDiamondsEverSpentWithLevelUnlock(),
                                          ValuesAccountant.GetTotalDiamondsEverSpentWithConsumables(),
                                          (ValuesAccountant.GetTotalDiamondsEverSpentWithHats() +
                                          ValuesAccountant.GetTotalDiamondsEverSpentWithCannons()))
                    );
                }
            }

            // The three-star tries event follows the same clear-flag-then-log pattern and fires
            // once per level.
            if (numberOfStars == NumberOfStars.Three)
            {
                if (SaveManagerAdditions.NeedsToCountTriesToBeatLevelWith3Stars(sCurrentLevelIdentification))
                {
                    SaveManagerAdditions.SetNeedsToCountTriesToBeatLevelWith3Stars(sCurrentLevelIdentification, false);
                    LogEventWithParameters(new NumberOfTriesNeededToBeatLevelWith3StarsForTheFirstTime(sCurrentLevelIdentification));
                }
            }
        }

        /// <summary>
        /// Returns whole days since the stored first-open time, rounded down, so 2.9 days gives 2.
        /// A stored value of 0 or less counts as not recorded and yields 0.
        /// </summary>
        private static int GetNumberOfDaysSinceFirstSession()
        {
            long firstTimeOpenedGame = SaveManagerAdditions.GetFirstTimeOpenedGame();
            if (firstTimeOpenedGame > 0)
            {
                double totalDays = firstTimeOpenedGame.GetDifferenceFromNow().TotalDays;
                int daysSinceFirstTimeOpenedGame = (int)System.Math.Floor(totalDays);
                return daysSinceFirstTimeOpenedGame;
            }

            return 0;
        }

        public static void TryReportOpenedGameAfterDaysEvent()
        {
            int daysAfterFirstGame = GetNumberOfDaysSinceFirstSession();
            // Two gates apply: OpenedTheGameAfterDays must accept this day count, and the last
            // broadcast must be unset (0) or at least one day old. For example, a report at 09:00
            // blocks further reports until 09:00 the next day.
            if (OpenedTheGameAfterDays.NeedsToReport(daysAfterFirstGame))
            {
                long lastTimeBroadcasted = SaveManagerAdditions.GetLastTimeBroadcastedOpenedTheGameAfterDays();
                bool hasExpiredTimer = lastTimeBroadcasted.GetDifferenceFromNow().TotalDays >= 1;
                if (lastTimeBroadcasted == 0 || hasExpiredTimer)
                {
                    // The current time in ticks is stored before logging, so a second call within
                    // the day does nothing.
                    SaveManagerAdditions.SetLastTimeBroadcastedOpenedTheGameAfterDays(System.DateTime.Now.Ticks);

                    // Current currency amounts are rounded to ints; lifetime counters for
                    // collected diamonds, mines, gnomes, videos and spending go alongside them.
                    LogEventWithParameters(
                        new OpenedTheGameAfterDays(
                            daysAfterFirstGame,
                            Mathf.RoundToInt(
                                CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Diamonds.ToString()).GetValue()),
                            ValuesAccountant.GetTotalDiamondsEverCollected(),
                            Mathf.RoundToInt(
                                CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Stars.ToString()).GetValue()),
                            Mathf.RoundToInt(
                                CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Amethysts.ToString()).GetValue()),
                            ValuesAccountant.GetTotalMinesEverTouched(),
                            ValuesAccountant.GetTotalGnomesEverKilled(),
                            ValuesAccountant.GetTotalVideosEverWatched(),
                            ValuesAccountant.GetTotalDiamondsEverSpent(),
                            ValuesAccountant.GetTotalDiamondsEverSpentWithConsumables(),
                            (ValuesAccountant.GetTotalDiamondsEverSpentWithHats() +
                            ValuesAccountant.GetTotalDiamondsEverSpentWithCannons())) 
                        );
                }
            }
        }
    }
}
