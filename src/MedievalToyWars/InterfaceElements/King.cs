/*
 * Plays the king's tk2d clips by name and raises OnFinishedTalking when a playing clip reaches a
 * frame whose event info is "FinishedTalking".
 */
using UnityEngine;

using System;

namespace peldador.MedievalToyWars.InterfaceElements
{
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    public class King : MonoBehaviour
    {
        private const string FINISHED_TALKING_TRIGGER_NAME = "FinishedTalking";
        
        private tk2dSpriteAnimator mSpriteAnimator;

        public delegate void KingHandler(King king);
        public event KingHandler OnFinishedTalking;

        private void Awake()
        {
            mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
            // Plain assignment replaces any handler already set on the animator's event callback.
            mSpriteAnimator.AnimationEventTriggered = OnAnimationEventTriggered;
        }
        
        private void OnAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame)
        {
            // Only event frames with exactly this text notify listeners; other frame events are
            // ignored.
            if(clip.GetFrame(frame).eventInfo.Equals(FINISHED_TALKING_TRIGGER_NAME))
            {
                if(OnFinishedTalking != null)
                {
                    OnFinishedTalking(this);
                }
            }
        }
        
        /// <summary>
        /// Clip names on the animator must match the KingAnimations member names.
        /// </summary>
        public void PlayAnimation(KingAnimations kingAnimation)
        {
            mSpriteAnimator.Play(kingAnimation.ToString());
        }
    }
}
