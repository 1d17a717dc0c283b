/*
 * Binds an animation player to the animation type it should play and to the delay before the next
 * action, so the pair can be held and run as a plain BasePlayActionContainer without its generic
 * types.
 */
using peldador.NewToyWars.Levels.Identification;
using System;

namespace peldador.NewToyWars.Map {
    public class PlayActionContainer<TAnimationType, TIdentification> : BasePlayActionContainer where TIdentification : IComparable<TIdentification> {
        IElementAnimationPlayer<TAnimationType, TIdentification> _mAnimationPlayer;
        TAnimationType _mAnimationTypeToPlay;
        float _mSecondsToPlayNextAnimation;

        public PlayActionContainer(IElementAnimationPlayer<TAnimationType, TIdentification> animationPlayer, TAnimationType animationTypeToPlay, float secondsToPlayNextAnimation) {
            _mAnimationPlayer = animationPlayer;
            _mAnimationTypeToPlay = animationTypeToPlay;
            _mSecondsToPlayNextAnimation = secondsToPlayNextAnimation;
        }

        public IElementAnimationPlayer<TAnimationType, TIdentification> AnimationPlayer {
            get { return _mAnimationPlayer; }
        }

        public TAnimationType AnimationTypeToPlay {
            get { return _mAnimationTypeToPlay; }
        }

        /// <summary>
        /// Exposes the delay given at construction through the base type's property; nothing in the
        /// class changes it afterwards.
        /// </summary>
        public override float SecondsToPlayNextAnimation {
            get { return _mSecondsToPlayNextAnimation; }
        }

        /// <summary>
        /// Plays the animation.
        /// </summary>
        /// <param name="dropHangUpAction">Use this action when finished animating.</param>
        /// <returns>True if an animation is played. False if none was played.</returns>
        public override bool Run(Action dropHangUpAction, int remainingNumberOfActions) {
            // Passes both the callback and remainingNumberOfActions through unchanged and returns
            // the player's result as is.
            return AnimationPlayer.PlayMapElementAnimation(AnimationTypeToPlay, dropHangUpAction, remainingNumberOfActions);
        }
    }
}
