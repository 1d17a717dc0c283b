/*
 * Shows a video reward popup with a countdown bar whose width animates between zero and its full
 * width. If the bar finishes before the watch button is pressed, the popup cancels itself. The
 * animation is built in Awake, started once the layer effect finishes showing, and removed in
 * OnDestroy. A saved flag cuts the duration from 4 to 2 seconds after a reward view has been shown
 * once.
 */
using System;
using peldador.NewToyWars.Attributes;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.Animations;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections]
    public class VideoRewardView : BaseVideoOfferView
    {
        [SerializeField]
        private tk2dTextMesh _diamondQuantityText;

        [SerializeField]
        private tk2dSlicedSprite _timerSpacer;
        
        [SerializeField]
        private GameObject _watchVideoButton;

        private bool mWatchedVideo;
        private float mSpacerXFullValue;
        private Tk2dSlicedSpriteDimensionAnimation mSpacerAnimation;

        private void Awake()
        {
            RegisterButtonAction(
                _watchVideoButton.name, up => { }, down =>
                    {
                        // Set before WatchVideo so SpacerAnimationEnded will not cancel the view
                        // once the timer runs out.
                        mWatchedVideo = true;
                        WatchVideo();
                    });
            mWatchedVideo = false;

            // Captured before any animation runs, while the sprite still has its designed width.
            mSpacerXFullValue = _timerSpacer.dimensions.x;
            var animationDuration = 4f;
            if (SaveManagerAdditions.AlreadySawVideoReward())
            {
                animationDuration = 2f;
            }
            mSpacerAnimation = new Tk2dSlicedSpriteDimensionAnimation(
                new[] { animationDuration },
                new ValueType[] { new Vector2(0, _timerSpacer.dimensions.y) },
                new Vector2(mSpacerXFullValue, _timerSpacer.dimensions.y),
                false);
            mSpacerAnimation.AnimationEnded += SpacerAnimationEnded;
        }

        public override void OnStart()
        {
        }

        public override void OnLayerEffectFinished(bool removing)
        {
            // Only runs when the layer has finished appearing, not while it is being removed.
            if (!removing)
            {
                CodeAnimationManager.Instance.ActivateAnimation(mSpacerAnimation, new object[] { _timerSpacer });
                SaveManagerAdditions.SetAlreadySawVideoReward(true);
            }
        }

        private void SpacerAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            if (!mWatchedVideo)
            {
                Cancel();
            }
        }

        protected override void SetDiamondRewardQuantity(int quantity)
        {
            _diamondQuantityText.text = quantity.ToString();
        }

        private void OnDestroy()
        {
            // Removed so the manager no longer drives this destroyed view's sprite or raises its
            // end callback.
            CodeAnimationManager.Instance.StopAndRemoveAnimation(mSpacerAnimation);
        }
    }
}
