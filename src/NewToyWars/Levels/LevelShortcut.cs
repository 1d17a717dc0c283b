/*
 * Shows one level's flag on the map and animates it between states, using the level's stored state
 * from LevelStateManager and a sprite animator found in its children. Awake hooks the animator
 * callbacks and hides the sprite. Load then decides whether the object is active at all. After
 * that, a caller either snaps the flag to its final pose with UpdateFromActualState, or calls
 * PrepareForPlayingMapElementAnimation and then PlayMapElementAnimation to animate it. Clip names
 * always come from FlagAnimations member names, chosen by the GetCorrectAnimationName overloads.
 * When a flag clip ends, OnAnimationCompleted compares it with the stored state to raise OnReady,
 * and runs any deferred action left by the last PlayMapElementAnimation call.
 */
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.Utils;
using System;
using System.Linq;
using UnityEngine;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.tk2d;

namespace peldador.NewToyWars.Levels {
    [DisallowMultipleComponent]
    public class LevelShortcut : MonoBehaviour, IElementAnimationPlayer<FlagAnimationType, LevelIdentification> {

        /// <summary>
        /// Sprite driven by the child animator; enabling or disabling its Renderer is how the flag
        /// is shown or hidden.
        /// </summary>
        private tk2dBaseSprite mSprite;

        /// <summary>
        /// Key for every state lookup, clip choice and the GameObject name.
        /// </summary>
        [SerializeField]
        private LevelIdentification _levelIdentification;

        private tk2dSpriteAnimator _mSpriteAnimator;

        public delegate void LevelShortcutLoadedHandler(LevelShortcut levelShortcut);

        /// <summary>
        /// The star count is null unless the level is accomplished with a non-zero stored count.
        /// </summary>
        public delegate void LevelShortcutAnimationHandler(LevelShortcut levelShortcut, FlagAnimationType flagAnimation, NumberOfStars? numberOfStars);

        public delegate void LevelShortcutAnimationEnded(LevelShortcut levelShortcut, tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip);

        /// <summary>
        /// previousState is null when the requested first animation has no preparatory pose.
        /// </summary>
        public delegate void LevelShortcutPreparedHandler(LevelShortcut levelShortcut, FlagAnimationType? previousState, FlagAnimationType firstAnimationType);

        /// <summary>
        /// The string, float and int are the frame's eventInfo, eventFloat and eventInt values.
        /// </summary>
        public delegate void LevelShortcutAnimationEventTriggeredHandler(LevelShortcut levelShortcut, string stringInfo, float floatInfo, int intInfo, int frameIndex);

        public delegate void LevelShortcutHandler(LevelShortcut levelShortcut);

        public event LevelShortcutLoadedHandler OnLoaded;
        public event LevelShortcutAnimationHandler OnPlayFlagAnimation;
        public event LevelShortcutPreparedHandler OnPreparedToPlayAnimation;
        public event LevelShortcutAnimationEnded OnAnimationEnded;
        public event LevelShortcutAnimationEventTriggeredHandler OnAnimationEventTriggered;
        public event LevelShortcutHandler OnReady;

        public tk2dSpriteAnimator SpriteAnimator {
            get {
                return _mSpriteAnimator;
            }
        }

        public LevelIdentification Identification {
            get {
                return this._levelIdentification;
            }
        }

        /// <summary>
        /// Must be assigned before PlayMapElementAnimation runs, and before a flag clip ends with a
        /// deferred action pending, since both paths move its camera.
        /// </summary>
        public peldador.NewToyWars.Map.IMap Map {
            get;
            set;
        }

        /// <summary>
        /// The callbacks are assigned rather than added, so they replace any handlers already on
        /// the animator. The renderer stays hidden until a state is shown.
        /// </summary>
        private void Awake() {
            this._mSpriteAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
            this.SpriteAnimator.AnimationCompleted = OnAnimationCompleted;
            this.SpriteAnimator.AnimationEventTriggered = AnimationEventTriggered;
            this.mSprite = this.SpriteAnimator.Sprite;
            this.mSprite.GetComponent<Renderer>().enabled = false;
            SetGameObjectName();
        }

        private tk2dSpriteAnimationClip GetClip(string animationName) {
            return this.SpriteAnimator.GetClipByName(animationName);
        }

        /// <summary>
        /// Deferred action from the last PlayMapElementAnimation of a sequence; it is run once and
        /// cleared when a flag clip ends.
        /// </summary>
        private Action mDropHangUpAction;

        /// <summary>
        /// Clips whose names are not FlagAnimations members skip the state logic, but
        /// OnAnimationEnded is still raised for every clip. For example, a level stored as
        /// Accomplished with Two stars raises OnReady after Star2FlagAppearance or
        /// Star2FlagUpgrade, but not after Star3FlagUpgrade.
        /// </summary>
        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
            var clipName = clip.name;
            if (Enum.IsDefined(typeof(FlagAnimations), clip.name)) {
                var stateContainer = LevelStateManager.GetLevelState(Identification);
                var endingAnimation = (FlagAnimations) Enum.Parse(typeof(FlagAnimations), clipName);
                var levelStates = stateContainer.LevelState;
                var numberOfStars = stateContainer.NumberOfStars;
                if (
                    (levelStates == LevelStates.Blocked && endingAnimation == FlagAnimations.BlockedFlagAppearance) ||
                    (levelStates == LevelStates.Available && endingAnimation == FlagAnimations.AvailableFlagAppearance) ||
                    (levelStates == LevelStates.Accomplished && (
                        (numberOfStars == NumberOfStars.One && endingAnimation == FlagAnimations.Star1FlagAppearance) ||
                        (numberOfStars == NumberOfStars.Two && (endingAnimation == FlagAnimations.Star2FlagAppearance || endingAnimation == FlagAnimations.Star2FlagUpgrade)) ||
                        (numberOfStars == NumberOfStars.Three && (endingAnimation == FlagAnimations.Star3FlagAppearance || endingAnimation == FlagAnimations.Star3FlagUpgrade))
                   ))) {
                    InvokeOnReady();
                }
                // Blocked and Available compare as at most Available in enum order, so the camera
                // first moves to the chapter's last available level and the action runs in the
                // focus callback. When no such level is found, the action stays pending for the
                // next flag clip that ends.
                if(mDropHangUpAction != null) {
                    if(levelStates <= LevelStates.Available) {
                        var chapter = ChaptersDatabase.GetChapter(Identification);
                        var lastLevel = chapter.GetLastAvailableLevel(true);
                        if(lastLevel != null) {
                            // Clearing inside the callback keeps the action from running a second
                            // time.
                            Map.FocusWithVelocity(Map[lastLevel].transform.position, 0.8f, () => {
                                mDropHangUpAction();
                                mDropHangUpAction = null;
                            });
                        }
                    } else {
                        mDropHangUpAction();
                        mDropHangUpAction = null;
                    }
                }
            }
            if (OnAnimationEnded != null) {
                OnAnimationEnded(this, animator, clip);
            }
        }

        /// <summary>
        /// The frame is only read when someone listens, and its event payload is forwarded together
        /// with the frame index.
        /// </summary>
        private void AnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex) {
            if (OnAnimationEventTriggered != null) {
                var frame = clip.GetFrame(frameIndex);
                OnAnimationEventTriggered(this, frame.eventInfo, frame.eventFloat, frame.eventInt, frameIndex);
            }
        }

        /// <summary>
        /// Keeps the name in sync in the editor when the identification field is edited.
        /// </summary>
        private void OnValidate() {
            SetGameObjectName();
        }

        private void SetGameObjectName() {
            this.gameObject.name = LevelNameProcessor.GetLevelShortcutName(this.Identification);
        }

        private void InvokeOnReady() {
            if (OnReady != null) {
                OnReady(this);
            }
        }

        /// <summary>
        /// Maps a requested animation type to a clip name. The star branches read
        /// NumberOfStars.Value, so the container must carry a star count for them. StarUpgrade only
        /// has clips for Two and Three stars, so with One star it falls through to null.
        /// </summary>
        protected string GetCorrectAnimationName(FlagAnimationType flagAnimationType, LevelStateContainer levelStateContainer) {
            switch (flagAnimationType) {
                case FlagAnimationType.Available:
                    return FlagAnimations.AvailableFlagAppearance.ToString();
                case FlagAnimationType.Blocked:
                    return FlagAnimations.BlockedFlagAppearance.ToString();
                case FlagAnimationType.StarAppearance:
                    switch (levelStateContainer.NumberOfStars.Value) {
                        case NumberOfStars.One:
                            return FlagAnimations.Star1FlagAppearance.ToString();
                        case NumberOfStars.Two:
                            return FlagAnimations.Star2FlagAppearance.ToString();
                        case NumberOfStars.Three:
                            return FlagAnimations.Star3FlagAppearance.ToString();
                    }
                    break;
                case FlagAnimationType.StarUpgrade:
                    switch (levelStateContainer.NumberOfStars.Value) {
                        case NumberOfStars.Two:
                            return FlagAnimations.Star2FlagUpgrade.ToString();
                        case NumberOfStars.Three:
                            return FlagAnimations.Star3FlagUpgrade.ToString();
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Uses the stored state for the star count.
        /// </summary>
        protected string GetCorrectAnimationName(FlagAnimationType flagAnimationType) {
            var levelStateContainer = LevelStateManager.GetLevelState(Identification);
            return GetCorrectAnimationName(flagAnimationType, levelStateContainer);
        }

        /// <summary>
        /// Picks the appearance clip for a resting state. For Accomplished, the star count chooses
        /// among the three star clips.
        /// </summary>
        protected string GetCorrectAnimationName(LevelStateContainer levelStateContainer) {
            switch (levelStateContainer.LevelState) {
                case LevelStates.Blocked:
                    return FlagAnimations.BlockedFlagAppearance.ToString();
                case LevelStates.Available:
                    return FlagAnimations.AvailableFlagAppearance.ToString();
                case LevelStates.Accomplished:
                    switch (levelStateContainer.NumberOfStars.Value) {
                        case NumberOfStars.One:
                            return FlagAnimations.Star1FlagAppearance.ToString();
                        case NumberOfStars.Two:
                            return FlagAnimations.Star2FlagAppearance.ToString();
                        case NumberOfStars.Three:
                            return FlagAnimations.Star3FlagAppearance.ToString();
                    }
                    break;
            }
            return null;
        }
        
        /// <summary>
        /// States ordered at or above Available activate the object, so a blocked level's flag
        /// stays inactive. OnLoaded fires in both cases.
        /// </summary>
        public void Load() {
            var levelState = LevelStateManager.GetLevelState(this.Identification);
            this.gameObject.SetActive(levelState.LevelState >= LevelStates.Available);
            if (OnLoaded != null) {
                OnLoaded(this);
            }
        }

        /// <summary>
        /// Shows the final pose at once, without playing an animation, and reports ready.
        /// </summary>
        public void UpdateFromActualState() {
            this.mSprite.GetComponent<Renderer>().enabled = true;
            SetActualSprite();
            InvokeOnReady();
        }

        /// <summary>
        /// The last frame of the state's appearance clip is its finished pose. A blocked level has
        /// no pose, so its object is deactivated instead.
        /// </summary>
        public void SetActualSprite() {
            var levelStateContainer = LevelStateManager.GetLevelState(this.Identification);
            var levelState = levelStateContainer.LevelState;
            if (levelState > LevelStates.Blocked) {
                var animationName = GetCorrectAnimationName(levelStateContainer);
                var clip = GetClip(animationName);
                var frame = clip.frames.Last();
                this.mSprite.SetSprite(frame.spriteCollection, frame.spriteId);
            } else {
                this.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Returns the duration of the clip that PlayMapElementAnimation would choose for this
        /// type, read from the clip's GetTotalTime.
        /// </summary>
        public float GetMapElementPlayTime(FlagAnimationType flagAnimationType) {
            var animationName = GetCorrectAnimationName(flagAnimationType);
            var clip = GetClip(animationName);
            return clip.GetTotalTime();
        }

        /// <summary>
        /// Before animating, sets the sprite to the pose the flag had before the change. For
        /// Available this is the last Blocked frame, and for StarAppearance the last Available
        /// frame. Any other type hides the renderer and reports a null previous state.
        /// </summary>
        public void PrepareForPlayingMapElementAnimation(FlagAnimationType firstAnimation) {
            switch (firstAnimation) {
                case FlagAnimationType.Available:
                    var previousState = FlagAnimationType.Blocked;
                    this.mSprite.GetComponent<Renderer>().enabled = true;
                    var animationName = GetCorrectAnimationName(previousState);
                    var clip = GetClip(animationName);
                    var frame = clip.frames.Last();
                    this.mSprite.SetSprite(frame.spriteCollection, frame.spriteId);
                    if (OnPreparedToPlayAnimation != null) {
                        OnPreparedToPlayAnimation(this, previousState, firstAnimation);
                    }
                    break;
                case FlagAnimationType.StarAppearance:
                    previousState = FlagAnimationType.Available;
                    this.mSprite.GetComponent<Renderer>().enabled = true;
                    animationName = GetCorrectAnimationName(previousState);
                    clip = GetClip(animationName);
                    frame = clip.frames.Last();
                    this.mSprite.SetSprite(frame.spriteCollection, frame.spriteId);
                    if (OnPreparedToPlayAnimation != null) {
                        OnPreparedToPlayAnimation(this, previousState, firstAnimation);
                    }
                    break;
                case FlagAnimationType.StarUpgrade:
                    // The upgrade clip itself is used, at its first frame, so the flag starts from
                    // the pre-upgrade look of the current star count's upgrade.
                    previousState = FlagAnimationType.StarUpgrade;
                    this.mSprite.GetComponent<Renderer>().enabled = true;
                    animationName = GetCorrectAnimationName(previousState);
                    clip = GetClip(animationName);
                    frame = clip.frames.First();
                    this.mSprite.SetSprite(frame.spriteCollection, frame.spriteId);
                    if (OnPreparedToPlayAnimation != null) {
                        OnPreparedToPlayAnimation(this, previousState, firstAnimation);
                    }
                    break;
                default:
                    this.mSprite.GetComponent<Renderer>().enabled = false;
                    if (OnPreparedToPlayAnimation != null) {
                        OnPreparedToPlayAnimation(this, null, firstAnimation);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Always focuses the camera on this flag and plays the clip chosen from the stored state.
        /// While remainingNumberOfActions is positive it returns false and does not keep
        /// dropHangUpAction. At zero or below it stores the action for OnAnimationCompleted and
        /// returns true.
        /// </summary>
        public bool PlayMapElementAnimation(FlagAnimationType flagAnimationType, Action dropHangUpAction, int remainingNumberOfActions) {
            Map.FocusWithVelocity(transform.position, 0.8f, null);
            this.mSprite.GetComponent<Renderer>().enabled = true;
            var stateContainer = LevelStateManager.GetLevelState(this.Identification);
            var animationName = GetCorrectAnimationName(flagAnimationType, stateContainer);
            this.SpriteAnimator.Play(animationName);
            if (OnPlayFlagAnimation != null) {
                OnPlayFlagAnimation(this, flagAnimationType, stateContainer.NumberOfStars);
            }
            if(remainingNumberOfActions > 0) {
                return false;
            }
            mDropHangUpAction = dropHangUpAction;
            return true;
        }
    }
}
