/*
 * Builds a scrollable map of level flags and map elements, and drives their unlock animations,
 * input state and camera focus. Awake indexes every child LevelShortcut and MapElementShortcut by
 * its identification and centres on the saved flag. OnStart loads each element, queues those with
 * pending animations, wires their click handlers and enables input by unlock state. Flag
 * animations play first, queued map-element animations follow when they end, and once no animation
 * player is left the map's messages are delivered a single time. Focus jumps the root scrolling
 * area to a clamped position, while FocusWithVelocity glides it there in Update and swallows
 * touches until it arrives.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Messaging;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.NewToyWars.Views
{
    public abstract class BaseMapView : IInputReceivable, IMap
    {
        #region Events

        /// <summary>
        /// Raised after a map element's own OnClick has run.
        /// </summary>
        public event BaseMapViewMapElementClickedHandler OnMapElementClick;
        /// <summary>
        /// Raised after the level's scene load has been requested.
        /// </summary>
        public event BaseMapViewLevelShortcutClickedHandler OnLevelShortcutClick;

        public delegate void BaseMapViewMapElementClickedHandler(BaseMapView mapView, MapElementShortcut mapElementShortcut);

        public delegate void BaseMapViewLevelShortcutClickedHandler(BaseMapView mapView, LevelShortcut levelShortcut);

        #endregion

        #region Public Properties

        protected IEnumerable<MapElementIdentification> AllMapElements
        {
            get { return _mMapElementsDictionary.Keys; }
        }

        protected IEnumerable<LevelIdentification> AllFlags
        {
            get { return _mLevelShortcutDictionary.Keys; }
        }

        protected abstract ScrollingArea RootScrollingArea { get; }
        protected abstract Bounds BoundsOfMap { get; }
        /// <summary>
        /// Uses the dictionary indexer, so an identification not registered in Awake throws
        /// KeyNotFoundException.
        /// </summary>
        public LevelShortcut this[LevelIdentification levelIdentification]
        {
            get{ return _mLevelShortcutDictionary[levelIdentification]; }
        }
        public MapElementShortcut this[MapElementIdentification mapElementIdentification]
        {
            get{ return _mMapElementsDictionary[mapElementIdentification]; }
        }

        #endregion

        #region Unity Functions

        /// <summary>
        /// Filled in OnStart with map elements whose animations are deferred until the flag
        /// animations end; cleared once a player has been created for them.
        /// </summary>
        private List<MapElementShortcut> mStartingMapElementsToPlayAnimation = null;
        /// <summary>
        /// Filled in OnStart with flags that have pending animations; StartPlayingFirstAnimations
        /// plays them before anything else.
        /// </summary>
        private List<LevelShortcut> mStartingLevelShortcutsToPlayAnimation = null;
        protected virtual void Awake()
        {
            UnlockAdvisor.IsPending = false;

            // While true, the end of the first flag animation player chains into the queued
            // map-element animations.
            mIsFirstTimePlayingFlagAnimations = true;

            // Passing true also collects inactive children. Dictionary.Add throws on a duplicate
            // identification, so each shortcut must have a distinct one.
            foreach (var loopLevelShortcut in GetComponentsInChildren<LevelShortcut>(true))
            {
                _mLevelShortcutDictionary.Add(loopLevelShortcut.Identification, loopLevelShortcut);
                loopLevelShortcut.Map = this;
            }

            foreach (var loopMapElement in GetComponentsInChildren<MapElementShortcut>(true))
            {
                _mMapElementsDictionary.Add(loopMapElement.Identification, loopMapElement);
                loopMapElement.Map = this;
            }

            // The saved flag must be among the registered shortcuts, or the lookup throws before
            // any focus happens.
            var levelIdentification = SaveManager.GetFlagToFocus();
            var levelShortcut = _mLevelShortcutDictionary[levelIdentification];
            Focus(levelShortcut.transform.position);
        }

        public override void OnStart()
        {
            // Level ShortCuts
            {
                mStartingLevelShortcutsToPlayAnimation = new List<LevelShortcut>();

                foreach (var levelIdentification in _mLevelShortcutDictionary.Keys)
                {
                    var levelShortcut = _mLevelShortcutDictionary[levelIdentification];
                    levelShortcut.Load();

                    var animationSetter = FlagAnimationSetter.Instance;

                    // Elements with a pending animation keep their old look until the animation
                    // plays. All others are snapped straight to their current state.
                    if (animationSetter.HasAnyAnimationPending(levelIdentification))
                    {
                        mStartingLevelShortcutsToPlayAnimation.Add(levelShortcut);
                    }
                    else
                    {
                        levelShortcut.UpdateFromActualState();
                    }

                    // Only the second callback does anything. It reads the LevelShortcut from the
                    // game object it receives, so the button name must match a game object
                    // carrying that component.
                    RegisterButtonAction(levelShortcut.name,
                        gameobject =>
                        {
                        },
                        (lGameObject) =>
                        {
                            var lLevelShortcut = lGameObject.GetComponent<LevelShortcut>();
                            OnLevelShortcutClicked(lLevelShortcut);
                        });

                    EvaluateInputStateOnElement(levelIdentification);
                }

                // Moves the view to the first flag that will animate, overriding the focus set in
                // Awake.
                if (mStartingLevelShortcutsToPlayAnimation.Count > 0)
                {
                    var firstLevelToPlayAnimations = mStartingLevelShortcutsToPlayAnimation.First();
                    Focus(firstLevelToPlayAnimations.transform.position);
                }
            }

            //Map Elements
            {
                mStartingMapElementsToPlayAnimation = new List<MapElementShortcut>();

                foreach (var mapElementIdentification in _mMapElementsDictionary.Keys)
                {
                    var mapElementShortCut = _mMapElementsDictionary[mapElementIdentification];
                    mapElementShortCut.Load();

                    var animationSetter = MapElementAnimationSetter.Instance;

                    if (animationSetter.HasAnyAnimationPending(mapElementIdentification))
                    {
                        mStartingMapElementsToPlayAnimation.Add(mapElementShortCut);
                    }
                    else
                    {
                        mapElementShortCut.UpdateFromActualState();
                    }

                    RegisterButtonAction(mapElementShortCut.name,
                        gameobject =>
                        {
                        },
                        lGameObject =>
                        {
                            var lMapElement = lGameObject.GetComponent<MapElementShortcut>();
                            OnMapElementClicked(lMapElement);
                        });

                    EvaluateInputStateOnElement(mapElementIdentification);
                }
            }

            // Runs after both loops so that both pending lists are complete.
            StartPlayingFirstAnimations();
        }
        private void EvaluateInputStateOnElement(LevelIdentification levelIdentification)
        {
            var levelShortcut = this[levelIdentification];

            var levelState = LevelStateManager.GetLevelState(levelIdentification).LevelState;

            // Unlocked means Available or any later state, so this relies on the enum order of
            // LevelStates.
            var isUnlocked = levelState >= LevelStates.Available;

            // Flags below Available get their input disabled.
            SetInputStateOnComponent(levelShortcut.name, isUnlocked);
        }
        private void EvaluateInputStateOnElement(MapElementIdentification mapElementIdentification)
        {
            var mapElementShorcut = this[mapElementIdentification];

            // A map element accepts input exactly when the save data marks it visible.
            var isUnlocked = SaveManager.IsMapElementVisible(mapElementIdentification);

            SetInputStateOnComponent(mapElementShorcut.name, isUnlocked);
        }
        /// <summary>
        /// Flags have priority: map elements wait for LevelShortcutAnimationsEnded. If only map
        /// elements animate, the first-time flag is cleared so no later flag player re-chains them.
        /// With nothing to animate, messages go out at once; otherwise they wait until every player
        /// has finished.
        /// </summary>
        private void StartPlayingFirstAnimations()
        {
            if (mStartingLevelShortcutsToPlayAnimation.Count > 0)
            {
                CreatePlayerAndPlayAnimations<LevelIdentification, LevelShortcut, FlagAnimationType>(FlagAnimationSetter.Instance, mStartingLevelShortcutsToPlayAnimation.ToArray());
            }
            else if (mStartingMapElementsToPlayAnimation.Count > 0)
            {
                mIsFirstTimePlayingFlagAnimations = false;
                CreatePlayerAndPlayAnimations<MapElementIdentification, MapElementShortcut, string>(MapElementAnimationSetter.Instance, mStartingMapElementsToPlayAnimation.ToArray());
                    
                mStartingMapElementsToPlayAnimation.Clear();
            }
            else
            {
                TryDeliverMessages();
            }
        }
        private void TryDeliverMessages()
        {
            // Guards delivery so it happens at most once for the lifetime of this view.
            if (mAlreadyDeliveredMessages == false)
            {
                mAlreadyDeliveredMessages = true;

                var messageCentral = MapMessageCentral.Instance;

                if (messageCentral.HasMessages)
                {
                    messageCentral.DeliverAllMessagesAndClear();
                }
            }
        }

        private bool mIsFirstTimePlayingFlagAnimations;

        /// <summary>
        /// Moves the root at constant velocity. Example: distance (10, -4) over 2 s gives velocity
        /// (5, -2). At elapsed 1.9 with a frame delta of 0.3, the delta is cut to 0.1, so the total
        /// travel equals the distance exactly. The arrive action fires on the following frame.
        /// </summary>
        protected virtual void Update()
        {
            if (mIsApplyingVelocity)
            {
                if (mElapsedTime >= mTimeToArrive)
                {
                    mIsApplyingVelocity = false;

                    if (mOnArriveAction != null) mOnArriveAction();
                }
                else
                {
                    var delta = Time.deltaTime;

                    if (((mElapsedTime + delta) > mTimeToArrive))
                    {
                        delta = mTimeToArrive - mElapsedTime;
                    }

                    mElapsedTime += delta;
                    RootScrollingArea.transform.localPosition += new Vector3(mVelocityVector.x * delta, mVelocityVector.y * delta);
                }
            }
        }

        #endregion

        #region Public Methods

        private bool mAlreadyDeliveredMessages = false;

        /// <summary>
        /// Returns null and registers nothing when the array is empty. Otherwise it builds the
        /// queue from the setter, attaches the finish handler that matches the element type, tracks
        /// the player, calls the start hook and then plays.
        /// </summary>
        private AnimationPlayer CreatePlayerAndPlayAnimations<TIdentification, TElement, TAnimationType>(BaseElementAnimationSetter<TIdentification, TElement, TAnimationType> elementAnimationSetter, TElement[] elementsToPlayAnimation)
            where TIdentification : IComparable<TIdentification>
            where TElement : IElementAnimationPlayer<TAnimationType, TIdentification>
        {
            if (elementsToPlayAnimation.Length > 0)
            {
                var player = new AnimationPlayer(elementAnimationSetter.CreateQueue(elementsToPlayAnimation));

                var type = typeof(TElement);

                if (type.Equals(typeof(LevelShortcut)))
                {
                    player.OnFinish += LevelShortcutAnimationsEnded;

                    // Flag pending animations are all cleared once the queue exists. Map-element
                    // ones are instead removed one by one as each item plays.
                    elementAnimationSetter.ClearAllPendingAnimations();
                }
                else if (type.Equals(typeof(MapElementShortcut)))
                {
                    player.OnFinish += MapElementsAnimationsEnded;
                    player.OnPlayItem += OnPlayMapElementAnimation;
                }

                // Tracked so that finish handlers can tell when all players are done, and so
                // OnDestroy can interrupt those still running.
                mLevelAnimationPlayers.Add(player);
                ElementsAnimationPlayerOnStart(type);
                player.Play();

                return player;
            }

            return null;
        }

        private void OnPlayMapElementAnimation(AnimationPlayer animationPlayer, BasePlayActionContainer playActionContainer)
        {
            // The cast expects containers from the map-element queue, whose animation type is
            // string; this handler is attached only for MapElementShortcut players.
            var mapElementPlayActionContainer = (PlayActionContainer<string, MapElementIdentification>)playActionContainer;

            MapElementAnimationSetter.Instance.RemovePendingAnimation(mapElementPlayActionContainer.AnimationPlayer.Identification);
        }


        protected virtual void ElementsAnimationPlayerOnStart(Type elementType)
        {

        }

        /// <summary>
        /// Untracks the player before chaining or calling the finish hook, so the hook's count
        /// check sees it gone.
        /// </summary>
        private void LevelShortcutAnimationsEnded(AnimationPlayer animationPlayer)
        {
            mLevelAnimationPlayers.Remove(animationPlayer);

            if (mIsFirstTimePlayingFlagAnimations)
            {
                mIsFirstTimePlayingFlagAnimations = false;

                // A non-empty list here means StartPlayingFirstAnimations deferred the map
                // elements behind the flags.
                if (mStartingMapElementsToPlayAnimation.Count > 0)
                {
                    CreatePlayerAndPlayAnimations<MapElementIdentification, MapElementShortcut, string>(MapElementAnimationSetter.Instance, mStartingMapElementsToPlayAnimation.ToArray());

                    mStartingMapElementsToPlayAnimation.Clear();
                }
            }

            ElementsAnimationPlayerOnFinish(animationPlayer, typeof(LevelShortcut));
        }

        private void MapElementsAnimationsEnded(AnimationPlayer animationPlayer)
        {
            mLevelAnimationPlayers.Remove(animationPlayer);

            ElementsAnimationPlayerOnFinish(animationPlayer, typeof(MapElementShortcut));
        }

        /// <summary>
        /// Subclasses that override this must call the base to keep message delivery.
        /// </summary>
        protected virtual void ElementsAnimationPlayerOnFinish(AnimationPlayer animationPlayer, Type elementType)
        {
            // Zero means no flag or map-element player is still running.
            if (mLevelAnimationPlayers.Count == 0)
            {
                TryDeliverMessages();
            }
        }

        /// <summary>
        /// Starts separate players for map elements and flags, so the two sets animate
        /// independently rather than in sequence.
        /// </summary>
        public void PlayAnimations()
        {
            PlayAnimations(_mMapElementsDictionary.Keys);
            PlayAnimations(_mLevelShortcutDictionary.Keys);
        }
        /// <summary>
        /// Only flags with a pending animation are loaded and have their input re-evaluated; the
        /// rest are left untouched. Returns null when none are pending.
        /// </summary>
        public AnimationPlayer PlayAnimations(IEnumerable<LevelIdentification> levelIdentifications)
        {
            var levelShortcuts = new List<LevelShortcut>();
            foreach (var levelIdentification in levelIdentifications)
            {
                var levelShortcut = _mLevelShortcutDictionary[levelIdentification];

                var animationSetter = FlagAnimationSetter.Instance;

                if (animationSetter.HasAnyAnimationPending(levelIdentification))
                {
                    levelShortcut.Load();

                    levelShortcuts.Add(levelShortcut);

                    EvaluateInputStateOnElement(levelIdentification);
                }
            }

            return CreatePlayerAndPlayAnimations<LevelIdentification, LevelShortcut, FlagAnimationType>(FlagAnimationSetter.Instance, levelShortcuts.ToArray());
        }

        /// <summary>
        /// Same as the flag overload, but the resulting player removes each pending animation as
        /// its item plays.
        /// </summary>
        public AnimationPlayer PlayAnimations(IEnumerable<MapElementIdentification> mapElements)
        {
            var mapElementShortcuts = new List<MapElementShortcut>();
            foreach (var mapElementIdentification in mapElements)
            {
                var mapElementShortCut = _mMapElementsDictionary[mapElementIdentification];

                var animationSetter = MapElementAnimationSetter.Instance;

                if (animationSetter.HasAnyAnimationPending(mapElementIdentification))
                {
                    mapElementShortCut.Load();

                    mapElementShortcuts.Add(mapElementShortCut);

                    EvaluateInputStateOnElement(mapElementIdentification);
                }
            }

            return CreatePlayerAndPlayAnimations<MapElementIdentification, MapElementShortcut, string>(MapElementAnimationSetter.Instance, mapElementShortcuts.ToArray());
        }

        /// <summary>
        /// Stops any scrolling first, then converts the point into the scrolling area's local space
        /// and jumps there without animation.
        /// </summary>
        public void Focus(Vector3 globalPosition)
        {
            RootScrollingArea.StopScroll();
            SetMapRootPosition(RootScrollingArea.transform.InverseTransformPoint(globalPosition));
        }
        /// <summary>
        /// Sets up the motion that Update carries out. timeToArrive divides the distance, so it
        /// must be above zero. A new call replaces any motion in progress and its arrive action.
        /// </summary>
        public void FocusWithVelocity(Vector3 globalPosition, float timeToArrive, Action onArriveAction = null)
        {
            RootScrollingArea.StopScroll();
            var rootPosition = GetMapRootPosition(RootScrollingArea.transform.InverseTransformPoint(globalPosition));

            mIsApplyingVelocity = true;

            // The target is clamped before the distance is taken, so the motion stops inside the
            // map bounds.
            var distanceVector = rootPosition - RootScrollingArea.transform.localPosition;

            mVelocityVector = distanceVector / timeToArrive;
            mElapsedTime = 0;
            mTimeToArrive = timeToArrive;
            mOnArriveAction = onArriveAction;
        }

        #endregion

        #region Input

        public override bool OnTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase, int fingerId)
        {
            // While the view is moving on its own, touches are reported as handled and never reach
            // the base handler, so dragging cannot fight the motion.
            if (mIsApplyingVelocity) return true;

            return base.OnTouch(screenPosition, touchPhase, fingerId);
        }

        protected virtual void OnLevelShortcutClicked(LevelShortcut levelShortcut)
        {
            // The scene load is requested before listeners hear of the click. OnAfterLoadingLevel
            // is passed as the callback for the loader to run after loading.
            LoadingManager.LoadAnotherScene(LevelNameProcessor.GetSceneNameOfLevel(levelShortcut.Identification), OnAfterLoadingLevel);

            if (OnLevelShortcutClick != null)
            {
                OnLevelShortcutClick(this, levelShortcut);
            }
        }

        protected abstract void OnAfterLoadingLevel();

        protected virtual void OnMapElementClicked(MapElementShortcut mapElementShortcut)
        {
            mapElementShortcut.OnClick();

            if (OnMapElementClick != null)
            {
                OnMapElementClick(this, mapElementShortcut);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The root moves opposite to the point to bring it into view, then each axis is clamped to
        /// the bounds and z is kept. Example: point (3, -2) gives (-3, 2); with bounds min (-5, 0)
        /// and max (0, 5) this stays (-3, 2), while point (-1, 1) gives (1, -1), clamped to (0, 0).
        /// </summary>
        private Vector3 GetMapRootPosition(Vector2 newPosition)
        {
            return new Vector3(Mathf.Clamp(-newPosition.x, BoundsOfMap.min.x, BoundsOfMap.max.x),
                Mathf.Clamp(-newPosition.y, BoundsOfMap.min.y, BoundsOfMap.max.y),
                RootScrollingArea.transform.localPosition.z);
        }

        private void SetMapRootPosition(Vector2 newPosition)
        {
            RootScrollingArea.transform.localPosition = GetMapRootPosition(newPosition);
        }


        #endregion

        #region Unity Events

        /// <summary>
        /// Interrupts every animation player still tracked when the view is destroyed.
        /// </summary>
        protected virtual void OnDestroy()
        {
            for (int i = 0; i < mLevelAnimationPlayers.Count; i++)
            {
                var animationPlayer = mLevelAnimationPlayers[i];
                animationPlayer.Interrupt();
            }
        }

        #endregion


        /// <summary>
        /// Filled only in Awake; the keys drive OnStart, PlayAnimations and AllMapElements.
        /// </summary>
        private readonly Dictionary<MapElementIdentification, MapElementShortcut> _mMapElementsDictionary = new Dictionary<MapElementIdentification, MapElementShortcut>();

        private readonly Dictionary<LevelIdentification, LevelShortcut> _mLevelShortcutDictionary = new Dictionary<LevelIdentification, LevelShortcut>();

        /// <summary>
        /// Despite its name, this holds both flag and map-element players.
        /// </summary>
        protected List<AnimationPlayer> mLevelAnimationPlayers = new List<AnimationPlayer>();
        /// <summary>
        /// Run once when a FocusWithVelocity motion completes.
        /// </summary>
        private Action mOnArriveAction = null;
        /// <summary>
        /// While set, Update moves the root and OnTouch swallows touches.
        /// </summary>
        private bool mIsApplyingVelocity = false;
        private float mElapsedTime = 0;
        private float mTimeToArrive = 0;
        /// <summary>
        /// Local-space units per second applied to the root's x and y.
        /// </summary>
        private Vector2 mVelocityVector = Vector2.zero;
    }
}
