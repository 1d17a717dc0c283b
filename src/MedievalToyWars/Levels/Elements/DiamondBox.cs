/*
 * Runs a pooled, clickable diamond box that drops in, lets the player collect its diamond reward,
 * and then shrinks away. Awake builds the appear, exit and diamond-float animations once, while
 * Show builds the fall animation for each placement and starts a chain in which each animation's
 * end handler starts the next: appear scale, a fall with a small bounce, then the diamond float
 * and, while the tutorial flag is set, a pointing hand. A click credits the currency and runs a
 * reward effect whose finish starts the exit scale, which ends in Remove. A static counter numbers
 * the box names that input is addressed by, and the end of the game, pausing and destruction all
 * stop the running animations.
 */
using System;
using peldador.MedievalToyWars.Effects;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.NewToyWars;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [PoolElementDescriptor("Prefabs/DiamondBox", 2)]
    [DisallowMultipleComponent]
    public class DiamondBox : PausableBehaviour
    {
        /// <summary>
        /// Found in Show and used only for the OnEndGame subscription; it stays null until the
        /// first Show.
        /// </summary>
        private BaseLevelController mBaseLevelController;
        private BaseObjectDestroyMethod mObjectDestroyMethod;
        private ShinningDiamond mShinningDiamond;
        /// <summary>
        /// Rest position of the diamond, captured in Awake; the float animation rises from it and
        /// returns to it.
        /// </summary>
        private Vector3 mInitialDiamondPosition;
        private GameobjectLocalPositionAnimation mDiamondFloatingAnimation;
        private GameobjectRelativeScaleAnimation mBoxScaleAnimation;
        /// <summary>
        /// Built anew in each Show because its keyframes depend on the drop position.
        /// </summary>
        private GameobjectLocalPositionAnimation mBoxFallingAnimation;
        private GameobjectRelativeScaleAnimation mBoxExitAnimation;
        /// <summary>
        /// Non-null only while a reward effect is running, so CancelAnimations can cancel it.
        /// </summary>
        private CurrencyRewardEffect mCurrencyRewardEffect;
        private TutorialHand mTutorialHand;
        
        private System.Action mOnCatch;
        private System.Action mOnLost;
        /// <summary>
        /// True from Show until Remove; it gates the end-game unsubscribe, the id restore and the
        /// onLost call.
        /// </summary>
        private bool mIsShowing = false;
        /// <summary>
        /// Set in each Show and read by Reward both for the credited amount and for the effect.
        /// </summary>
        private float mQuantityToReward;

        /// <summary>
        /// Highest id handed out so far, shared by all boxes; it starts at -1 so the first box is
        /// named DiamondBox0.
        /// </summary>
        private static int mBiggerId = -1;
        /// <summary>
        /// This box's id, which becomes part of its game object name.
        /// </summary>
        private int mCurrentId;

        #region MonoBehaviour

        /// <summary>
        /// Runs once per instance, so a pooled box reuses these animations each time it is shown; a
        /// ShinningDiamond and a TutorialHand must exist among the children.
        /// </summary>
        private void Awake()
        {
            // Look for important initializables

            // Destroy method
            this.mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();

            // Shinning diamond
            this.mShinningDiamond = GetComponentInChildren<ShinningDiamond>();

            // Tutorial hand
            this.mTutorialHand = GetComponentInChildren<TutorialHand>();
            // Stays hidden until the box lands and the tutorial check in BoxFallingAnimationEnded
            // passes.
            this.mTutorialHand.gameObject.SetActive(false);
            
            // Captured before the animations are built because the float keyframes are offsets
            // from it.
            this.mInitialDiamondPosition = this.mShinningDiamond.transform.localPosition;

            // Initialize animations
            var diamondFloatingPosition = new Vector3(this.mInitialDiamondPosition.x, this.mInitialDiamondPosition.y + GameConstants.DIAMOND_BOX_DIAMOND_OFFSET, this.mInitialDiamondPosition.z);

            // Box animations
            this.mBoxScaleAnimation = new GameobjectRelativeScaleAnimation(GameConstants.DIAMOND_BOX_APPEAR_ANIMATION_TIMES.GetTimes(), GameConstants.DIAMOND_BOX_APPEAR_ANIMATION_TIMES.GetScales(), GameConstants.DIAMOND_BOX_APPEAR_ANIMATION_TIMES.GetFirstScale());
            // The end of the appear scale starts the fall.
            this.mBoxScaleAnimation.AnimationEnded += this.BoxScaleAnimationEnded;
            this.mBoxExitAnimation = new GameobjectRelativeScaleAnimation(GameConstants.DIAMOND_BOX_DISAPPEAR_ANIMATION_TIMES.GetTimes(), GameConstants.DIAMOND_BOX_DISAPPEAR_ANIMATION_TIMES.GetScales(), GameConstants.DIAMOND_BOX_DISAPPEAR_ANIMATION_TIMES.GetFirstScale());
            // The end of the exit scale removes the box.
            this.mBoxExitAnimation.AnimationEnded += this.BoxExitAnimationEnded;

            // Diamond animations
            var floatTimes = new [] { 0.5f, 1f };
            // Keyframes at 0.5 and 1: the diamond rises by DIAMOND_BOX_DIAMOND_OFFSET by the half
            // point, then returns to its rest position.
            var floatPositions = new ValueType[] { diamondFloatingPosition, this.mInitialDiamondPosition };
            this.mDiamondFloatingAnimation = new GameobjectLocalPositionAnimation(floatTimes, floatPositions, this.mInitialDiamondPosition, true, Coordinate3D.X | Coordinate3D.Y | Coordinate3D.Z);
        }

        /// <summary>
        /// Pauses or resumes each animation that exists; the fall animation is null until the first
        /// Show, hence the null checks.
        /// </summary>
        protected override void OnPauseStateChanged()
        {
            if (this.mBoxScaleAnimation != null) {
                if (this.IsPaused) {
                    CodeAnimationManager.Instance.PauseAnimation (this.mBoxScaleAnimation);
                } else {
                    CodeAnimationManager.Instance.ResumeAnimation(this.mBoxScaleAnimation);
                }
            }
            if (this.mBoxFallingAnimation != null) {
                if (this.IsPaused) {
                    CodeAnimationManager.Instance.PauseAnimation (this.mBoxFallingAnimation);
                } else {
                    CodeAnimationManager.Instance.ResumeAnimation(this.mBoxFallingAnimation);
                }
            }
            if (this.mBoxExitAnimation != null) {
                if (this.IsPaused) {
                    CodeAnimationManager.Instance.PauseAnimation (this.mBoxExitAnimation);
                } else {
                    CodeAnimationManager.Instance.ResumeAnimation(this.mBoxExitAnimation);
                }
            }
            if (this.mDiamondFloatingAnimation != null) {
                if (this.IsPaused) {
                    CodeAnimationManager.Instance.PauseAnimation (this.mDiamondFloatingAnimation);
                } else {
                    CodeAnimationManager.Instance.ResumeAnimation(this.mDiamondFloatingAnimation);
                }
            }
        }

        private void BoxExitAnimationEnded  (object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            this.Remove();
        }

        /// <summary>
        /// Second step of the chain: the appear scale hands over to the drop built in Show.
        /// </summary>
        private void BoxScaleAnimationEnded  (object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            CodeAnimationManager.Instance.ActivateAnimation(this.mBoxFallingAnimation, this.gameObject);
        }

        /// <summary>
        /// Third step: once the box has landed the diamond starts floating and, while the tutorial
        /// flag is set, the hand starts pointing at the box.
        /// </summary>
        private void BoxFallingAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            CodeAnimationManager.Instance.ActivateAnimation(this.mDiamondFloatingAnimation, this.mShinningDiamond.gameObject);

            if (SaveManagerAdditions.NeedsToInstructDiamondBox ()) {
                // Show the tutorial hands
                this.mTutorialHand.gameObject.SetActive(true);
                this.mTutorialHand.SetIndicatingAnimation(0.3f, 0.5f);
            }
        }

        /// <summary>
        /// Stops every animation and any running reward effect, and drops the end-game subscription
        /// while the box is showing; it is called from Remove, OnEndGame and OnDestroy.
        /// </summary>
        private void CancelAnimations()
        {
            if (this.mIsShowing) {
                // Remove the event handler
                this.mBaseLevelController.OnEndGame -= OnEndGame;
            }

            // If the reward effect is on, remove it too
            if (this.mCurrencyRewardEffect != null) {
                this.mCurrencyRewardEffect.Cancel();
                this.mCurrencyRewardEffect = null;
            }

            if (this.mBoxScaleAnimation != null) {
                CodeAnimationManager.Instance.StopAndRemoveAnimation(this.mBoxScaleAnimation);
            }
            if (this.mBoxFallingAnimation != null) {
                CodeAnimationManager.Instance.StopAndRemoveAnimation(this.mBoxFallingAnimation);
            }
            if (this.mBoxExitAnimation != null) {
                CodeAnimationManager.Instance.StopAndRemoveAnimation(this.mBoxExitAnimation);
            }
            if (this.mDiamondFloatingAnimation != null) {
                CodeAnimationManager.Instance.StopAndRemoveAnimation(this.mDiamondFloatingAnimation);
            }
        }

        /// <summary>
        /// Last step of the chain, after the exit scale; clearing mIsShowing first keeps OnDestroy
        /// from reporting the box as lost.
        /// </summary>
        private void Remove()
        {
            this.mIsShowing = false;

            // Remove the box
            this.mObjectDestroyMethod.Destroy();

            CancelAnimations();
        }

        /// <summary>
        /// Runs on click: it clears the tutorial once, hides the resting diamond and starts a
        /// CurrencyRewardEffect from the diamond's object, credits the currency right away and then
        /// runs the effect, whose finish triggers the exit animation.
        /// </summary>
        private void Reward()
        {
            // Destroy the tutorial hand first
            if (SaveManagerAdditions.NeedsToInstructDiamondBox()) {
                this.mTutorialHand.Recover();
                this.mTutorialHand.SetFadingOutAnimation(0.3f);

                // Mark as do not need need to instruct the diamond box
                SaveManagerAdditions.SetNeedsToInstructDiamondBox(false);
            }
            
            // Hide the underneath diamond
            this.mShinningDiamond.GetComponent<Renderer>().enabled = false;

            // The currency is looked up by its enum name, both for the effect and for
            // CurrencyManager.
            var currencyType = TypeOfCurrencies.Diamonds.ToString();
            var hudGameplayView = GameObject.FindObjectOfType<Views.HudGameplayView> ();
            this.mCurrencyRewardEffect = new CurrencyRewardEffect(this.mShinningDiamond.gameObject, currencyType, this.mQuantityToReward, hudGameplayView.DiamondsCurrencyCounter);

            // Register the reward effect to remove this logic when finish
            this.mCurrencyRewardEffect.OnFinish += this.CurrencyRewardEffectOnFinish;
            this.mCurrencyRewardEffect.Prepare();

            // The currency is credited before the effect ends, so the total is already updated
            // even if the effect is cancelled midway.
            CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(currencyType)
                .AddValue(this.mQuantityToReward);

            // Run
            this.mCurrencyRewardEffect.Run();
        }

        /// <summary>
        /// Unsubscribes and clears the field so CancelAnimations won't cancel a finished effect,
        /// then starts the exit scale.
        /// </summary>
        private void CurrencyRewardEffectOnFinish(CurrencyRewardEffect effect)
        {
            effect.OnFinish -= this.CurrencyRewardEffectOnFinish;
            this.mCurrencyRewardEffect = null;

            CodeAnimationManager.Instance.ActivateAnimation(this.mBoxExitAnimation, this.gameObject);
        }

        #endregion

        /// <summary>
        /// Places the box at localPosition inside the layer, registers it for clicks under a fresh
        /// name and starts the appear animation; onCatch fires on the click, and onLost fires if
        /// the box is destroyed while it is still showing.
        /// </summary>
        public void Show(DynamicInputReceivable dynamicLayer, Vector3 localPosition, float quantityToReward, System.Action onCatch, System.Action onLost)
        {
            // Event async calls (must be assigned first)
            this.mOnCatch = onCatch;
            this.mOnLost = onLost;

            // Register to listen to end game event
            this.mBaseLevelController = GameObject.FindObjectOfType<BaseLevelController>();

            // Paired with the unsubscribe in CancelAnimations, which runs only while mIsShowing is
            // true.
            this.mBaseLevelController.OnEndGame += this.OnEndGame;

            // Mark as showing
            this.mIsShowing = true;
            
            // Show the box
            this.mShinningDiamond.GetComponent<Renderer>().enabled = true;

            // Make the diamond box ready to be clicked
            this.mCurrentId = DiamondBox.mBiggerId + 1;
            // Example: with boxes 0 and 1 on screen mBiggerId is 1, so this box becomes 2 and is
            // named DiamondBox2.
            DiamondBox.mBiggerId = this.mCurrentId;
            this.gameObject.name = "DiamondBox" + this.mCurrentId;

            // The first handler does nothing; the second one credits the reward.
            dynamicLayer.AddClickableObject(this.gameObject, (gameobject) =>
            {
                return;
            }, (gameobject) =>
            {
                // Restore id (not to create a mess with the id, because of race conditions)
                this.TryRestoreId();
                
                // Reward
                this.Reward();

                // Removing the clickable and turning off input by name keeps a second click from
                // crediting twice.
                dynamicLayer.RemoveClickableObject(gameobject);
                dynamicLayer.SetInputStateOnComponent(gameobject.name, false);

                if (this.mOnCatch != null)
                {
                    this.mOnCatch();
                    // Cleared so the catch callback runs once per show.
                    this.mOnCatch = null;
                }

                return;
            });

            this.gameObject.SetVisibility(true);
            // Input state is addressed by name, which is why the name was set above.
            dynamicLayer.SetInputStateOnComponent(this.gameObject.name, true);

            // Make the diamond box animation
            var initialBoxPosition = new Vector3(localPosition.x, localPosition.y + GameConstants.DIAMOND_BOX_Y_DROP_OFFSET, localPosition.z);
            var fallingTimes = GameConstants.DIAMOND_BOX_DROP_TIMES;
            // Keyframes go to localPosition, up by 0.067 and back, which gives a small bounce
            // after the drop from DIAMOND_BOX_Y_DROP_OFFSET above.
            var fallingPositions = new ValueType[] { localPosition, new Vector3(localPosition.x, localPosition.y + 0.067f, localPosition.z), localPosition };
            this.mBoxFallingAnimation = new GameobjectLocalPositionAnimation(fallingTimes, fallingPositions, initialBoxPosition, false, Coordinate3D.X | Coordinate3D.Y | Coordinate3D.Z);
            this.mBoxFallingAnimation.AnimationEnded += this.BoxFallingAnimationEnded;

            // Starting at the raised point matches the fall animation's start position; the scale
            // is reset because the scale animations change it.
            this.transform.localPosition = initialBoxPosition;
            this.transform.localScale = Vector3.one;

            // Stored here because Reward reads it when the click arrives.
            this.mQuantityToReward = quantityToReward;

            // Finally let's animate
            CodeAnimationManager.Instance.ActivateAnimation(this.mBoxScaleAnimation, this.gameObject);
            
            SoundController.PlayDiamondDrop();
        }

        /// <summary>
        /// Stops all animations and any reward effect; the box is not removed here.
        /// </summary>
        private void OnEndGame(bool won, NumberOfStars? numberOfStars, LevelIdentification nextLevelToGo)
        {
            this.CancelAnimations();
        }

        /// <summary>
        /// Gives back the top id only when this box holds it: with boxes 0 and 1, catching box 1
        /// drops mBiggerId to 0 so the next box is 1 again, while catching box 0 leaves it at 1.
        /// </summary>
        private void TryRestoreId ()
        {
            if (this.mIsShowing && DiamondBox.mBiggerId == this.mCurrentId) {
                // Restore bigger id
                DiamondBox.mBiggerId--;
            }
        }

        /// <summary>
        /// A box destroyed before Remove ran still counts as showing, so its id is given back and
        /// onLost is fired once.
        /// </summary>
        private void OnDestroy()
        {
            this.TryRestoreId ();
            this.CancelAnimations();
            
            if (this.mIsShowing && this.mOnLost != null)
            {
                this.mOnLost();
                this.mOnLost = null;
            }
        }
    }
}
