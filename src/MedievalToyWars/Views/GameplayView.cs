/*
 * Sets up and tears down a ballistic gameplay level view. Awake gathers the level controller, aim
 * listener and cannon from this object and subscribes to their events. It then builds a trajectory
 * drawer object with its modifiers for the aim listener, creates a shared pausable dynamic layer,
 * and loads the HUD view without showing it. OnStart starts the music, registers the aim listener
 * for input, stacks the dynamic layer and HUD, and may open one tutorial or consumable advert.
 * When the controller reports the end of the game, the HUD is removed and a pooled level-ended
 * view is pushed. OnDestroy undoes the subscriptions and input registrations.
 */
using System.Linq;
using System;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Levels;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.TrajectoryDrawers;
using peldador.MedievalToyWars.Serializables.Actions;
using peldador.MedievalToyWars.TutorialSystem;
using peldador.NewToyWars;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Levels.TrajectoryCalculators;
using peldador.NewToyWars.Levels.TrajectoryDelimiters;
using peldador.NewToyWars.Serializables.Actions;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RequireComponent(typeof(AimListener))]
    [RestrictNumberOfUsedCollections(3)]
    public class GameplayView : IInputReceivable
    {
        private AimListener mAimListener;
        private BallisticLevelController mBallisticLevelController;
        private GameObject mHudGameplayViewLayer;
        private LevelIdentification mCurrentLevelIdentification;
        /// <summary>
        /// Last type reported by AmmunitionSelected. It stays null until the first event and is
        /// passed as is to the aiming sound.
        /// </summary>
        private Type mSelectedAmmunitionType;

        /// <summary>
        /// Static, so each GameplayView's Awake replaces it; it is exposed read-only through
        /// DynamicLayer.
        /// </summary>
        private static DynamicInputReceivable _sDynamicLayer;

        public static DynamicInputReceivable DynamicLayer {
            get { return _sDynamicLayer; }
        }

        private void Awake ()
        {
            // The gameplay layer slice among the children is one of the two objects the tremble
            // effect shakes.
            LayerSlice gameplayLayerSlice = GetComponentInChildren<LayerSlice>();

            mCurrentLevelIdentification = LevelNameProcessor.GetCurrentLevelIdentification();
            // Textures for the current level load before any drawing component is set up.
            GameplayTextureLoader.LoadGameplayTextures (mCurrentLevelIdentification);

            mBallisticLevelController = GetComponent<BallisticLevelController> ();
            // These subscriptions are removed in OnDestroy. Adding one here without removing it
            // there would leave the controller calling into a destroyed view.
            mBallisticLevelController.AmmunitionSelected += OnAmmunitionSelected;
            mBallisticLevelController.OnEndGame += LevelEnded;

            mAimListener = GetComponent<AimListener> ();
            // Interval argument for redrawing the trajectory while aiming.
            mAimListener.IntervalToDrawTrajectory = 0.1f;

            Cannon cannon = GetComponentInChildren<Cannon> ();
            cannon.OnStartAiming += CannonOnStartAiming;
            cannon.OnFire += CannonOnFire;

            // OnDestroy unsubscribes the cannon events through SelectedCannon, so it must still be
            // this cannon when the view is destroyed.
            mAimListener.SelectedCannon = cannon;

            // A separate GameObject carries the drawer and its three modifiers. The drawer and the
            // size and animation modifiers take the level controller; the animation and color
            // modifiers take the cannon.
            GameObject aimTrajectoryDrawer = new GameObject ("TrajectoryDrawer");
            TexturedLineRendererTrajectoryDrawer texturedLineRendererTrajectoryDrawer = aimTrajectoryDrawer.AddComponent<TexturedLineRendererTrajectoryDrawer>();
            // The line material is loaded from Resources under the Materials folder, and the
            // colors for an unavailable trajectory come from constants.
            texturedLineRendererTrajectoryDrawer.ZPosition = 8.45f;
            texturedLineRendererTrajectoryDrawer.Material = Resources.Load<Material> (SpecialFolders.Materials + "/TrajectoryLineMaterial");
            texturedLineRendererTrajectoryDrawer.EndingWidth = 0.01f;
            texturedLineRendererTrajectoryDrawer.StartColorUnavailable = GameConstants.STARTING_COLOR_UNAVAILABLE_LINE_RENDERER_TRAJECTORY;
            texturedLineRendererTrajectoryDrawer.EndColorUnavailable = GameConstants.ENDING_COLOR_UNAVAILABLE_LINE_RENDERER_TRAJECTORY;
            texturedLineRendererTrajectoryDrawer.Initialize(mBallisticLevelController);

            TrajectorySizeModifier trajectorySizeModifier = aimTrajectoryDrawer.AddComponent<TrajectorySizeModifier>();
            trajectorySizeModifier.Initialize(mBallisticLevelController);

            TrajectoryAnimationModifier trajectoryAnimationModifier = aimTrajectoryDrawer.AddComponent<TrajectoryAnimationModifier>();
            trajectoryAnimationModifier.Initialize(mBallisticLevelController, cannon);

            TrajectoryColorModifier trajectoryColorModifier = aimTrajectoryDrawer.AddComponent<TrajectoryColorModifier>();
            trajectoryColorModifier.Initialize(cannon);

            // The aim listener combines this drawer with a parabola-vertex calculator, a basic
            // delimiter and the touch offset generator below.
            mAimListener.TrajectoryDrawer = texturedLineRendererTrajectoryDrawer;
            mAimListener.TrajectoryCalculator = new ParaboleVertexTrajectoryCalculator ();
            mAimListener.TrajectoryDelimiter = new BasicTrajectoryDelimiter ();
            // Maps the bomb exit offset to a touch point. X is scaled by X_TOUCH_POINT_MULTIPLIER.
            // Y is scaled by Y_TOUCH_POINT_MULTIPLIER and clamped to the Y minimum and maximum, so
            // a very large or negative y offset still lands inside those bounds.
            mAimListener.TouchOffsetGenerator = (bombExitOffset) => new Vector2 (bombExitOffset.x * GameConstants.X_TOUCH_POINT_MULTIPLIER, Mathf.Clamp (bombExitOffset.y * GameConstants.Y_TOUCH_POINT_MULTIPLIER, GameConstants.Y_TOUCH_POINT_MINIMUM, GameConstants.Y_TOUCH_POINT_MAXIMUM));

            // Restart advice left from an earlier play is cleared whenever a gameplay view wakes.
            RestartAdvisor.ClearAdvise ();

            // Created with a null argument and given a PausableBehaviourGroup. OnStart adds it as
            // a layer and OnDestroy unregisters it.
            _sDynamicLayer = DynamicInputReceivable.Create (null);
            _sDynamicLayer.gameObject.AddComponent<PausableBehaviourGroup>();

            TrembleEffect trembleEffect = gameObject.AddComponent<TrembleEffect>();
            // Shaking both the gameplay slice and the dynamic layer's unique layer keeps content
            // on the two layers moving together.
            trembleEffect.ParentsToShake = new[] { gameplayLayerSlice.gameObject, _sDynamicLayer.UniqueLayer.gameObject };

            // The matching unsubscribe is in OnDestroy.
            AnalyticsController.ListenToLevelController(mBallisticLevelController, mCurrentLevelIdentification);

            // Only loaded here; OnStart adds it as a layer with a data pack holding the level
            // controller.
            mHudGameplayViewLayer = ViewLoader.Instance.LoadView (ViewsNames.HudGameplayView);
        }
        private void OnAmmunitionSelected (Type ammunitionType)
        {
            mSelectedAmmunitionType = ammunitionType;
        }
        private void CannonOnStartAiming (Cannon cannon)
        {
            SoundController.PlayCannonStartAiming (mSelectedAmmunitionType);
        }
        private void CannonOnFire (Cannon cannon, Vector2 velocity, Ammunition ammunition)
        {
            SoundController.PlayCannonShot (ammunition);
        }
        private void LevelEnded (bool won, NumberOfStars? numberOfStars, LevelIdentification nextLevelToGo)
        {
            // The HUD layer may already be gone, so its removal is guarded by IsLayerAdded.
            if (LayerManager.Instance.IsLayerAdded (mHudGameplayViewLayer))
            {
                LayerManager.Instance.RemoveLayer (mHudGameplayViewLayer, false, true);
            }

            // The data pack takes the level identification from the controller rather than the one
            // cached in Awake.
            LevelEndedDatapack levelEndedDatapack = new LevelEndedDatapack (won, numberOfStars, mBallisticLevelController.LevelIdentification, nextLevelToGo);

            // The level-ended view comes from the pool rather than ViewLoader, and is stacked on
            // top with the data pack.
            LevelEndedView levelEndedView = PoolManager.Instance.PopWithoutPoolElement<LevelEndedView> ();
            GameObject levelEndedViewLayer = levelEndedView.gameObject;

            LayerManager.Instance.AddLayerOnTop(levelEndedViewLayer, true, levelEndedDatapack, false, false);
        }
        public override void OnStart ()
        {
            SoundController.PlayGameplayMusic(mCurrentLevelIdentification);

            // The aim listener is registered for input before the dynamic and HUD layers are added
            // above it.
            LayerManager.Instance.RegisterInputReceivableOnTop (mAimListener, false, true);

            LayerManager.Instance.AddLayerOnTop (_sDynamicLayer.gameObject, false, null, false, false);
            LayerManager.Instance.AddLayerOnTop (mHudGameplayViewLayer, false, new HudGameplayDatapack (mBallisticLevelController), false, false);

            // Counters are evaluated last, so any tutorial or advert layer lands on top of the
            // HUD.
            EvaluateCounters();
        }
        private void EvaluateCounters() {
            // All three counters are queried up front with the same second argument, before any
            // branch decides which one matters, so each query runs on every start.
            bool needsToPlayShieldAdvisorCounterReached = RetryCounters.LevelRetryCounter.IsCounterReached("SHIELD_COUNTER", true);
            bool needsToPlayTrajectoryAdvisorCounterReached = RetryCounters.LevelRetryCounter.IsCounterReached("COMPLETE_PROJECTILE_TRAJECTORY_COUNTER", true);
            bool needsToAdvertiseConsumable = RetryCounters.LevelRetryCounter.IsCounterReached("CONSUMABLE_ADVERTISING_COUNTER", true);

            PlayTutorialAction playTutorialAction = null;
            ILevelStartedAction[] levelStartActions = mBallisticLevelController.LevelData.OnLevelStartedActions;
            if(levelStartActions != null) {
                // Only the first PlayTutorialAction among the level's start actions counts. A null
                // action array means the level has no tutorial of its own.
                ILevelStartedAction playTutorialOnStartedAction = levelStartActions.FirstOrDefault(action => action is PlayTutorialAction);
                if(playTutorialOnStartedAction != null) {
                    playTutorialAction = (PlayTutorialAction)playTutorialOnStartedAction;
                }
            }

            // A level tutorial that still needs playing takes precedence: in that case no
            // consumable tutorial or advert is shown.
            if(playTutorialAction == null || !playTutorialAction.NeedsToPlayTutorial) {
                Tutorials? tutorialToPlay = null;

                // Count of Shielded objects in the scene. It gates the shield tutorial and is
                // passed on to the advert choice.
                int shieldsInScene = FindObjectsOfType<Shielded>().Length;
                // Priority order: the shield tutorial needs to be pending, have its counter
                // reached and find at least one shield. Otherwise the trajectory tutorial is tried
                // with its own counter, so at most one tutorial is chosen.
                if (TutorialManager.NeedsToPlayTutorial(Tutorials.SoldierShield) && needsToPlayShieldAdvisorCounterReached && shieldsInScene > 0) {
                    tutorialToPlay = Tutorials.SoldierShield;
                } else if (TutorialManager.NeedsToPlayTutorial(Tutorials.CompleteProjectileTrajectory) && needsToPlayTrajectoryAdvisorCounterReached) {
                    tutorialToPlay = Tutorials.CompleteProjectileTrajectory;
                }

                if (tutorialToPlay != null) {
                    PlayConsumableTutorial(tutorialToPlay.Value);
                } else if (needsToAdvertiseConsumable && ConsumableAdvertisingManager.CanMakeAdvertising(mCurrentLevelIdentification)) {
                    Consumables consumableToAdvertise = ConsumableAdvertisingManager.GetConsumableToAdvertise(mCurrentLevelIdentification, shieldsInScene);
                    GameObject consumableAdvertisingViewLayer = ViewLoader.Instance.LoadView(ViewsNames.ConsumableAdvertisingView);
                    LayerManager.Instance.AddLayerOnTop(consumableAdvertisingViewLayer, true, new ConsumableAdvertisingDatapack(consumableToAdvertise), false, false);
                }
            }
        }
        /// <summary>
        /// Loads the tutorial view and stacks it on top with a TutorialDatapack naming the
        /// tutorial.
        /// </summary>
        private void PlayConsumableTutorial(Tutorials tutorialToPlay) {
            GameObject tutorialView = ViewLoader.Instance.LoadView (ViewsNames.TutorialView);
            LayerManager.Instance.AddLayerOnTop(tutorialView, true, new TutorialDatapack(tutorialToPlay), false, false);
        }
        private void OnDestroy() {
            mBallisticLevelController.AmmunitionSelected -= OnAmmunitionSelected;
            mBallisticLevelController.OnEndGame -= LevelEnded;
            // Cannon events are removed through the aim listener's SelectedCannon, which Awake set
            // to the cannon that was subscribed.
            mAimListener.SelectedCannon.OnStartAiming -= CannonOnStartAiming;
            mAimListener.SelectedCannon.OnFire -= CannonOnFire;

            AnalyticsController.UnlistenToLevelController(mBallisticLevelController);

            // Both input receivables registered for this view, the dynamic layer and the aim
            // listener, are unregistered.
            LayerManager.Instance.UnregisterInputReceivable (_sDynamicLayer);
            LayerManager.Instance.UnregisterInputReceivable (mAimListener);
        }
    }
}
