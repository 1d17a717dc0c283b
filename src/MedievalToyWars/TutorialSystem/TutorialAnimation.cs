/*
 * Wraps an Animator that is disabled until Play, which plays the state named after TutorialToPlay.
 * Play raises AnimationStarted synchronously while all child renderers are hidden, and asks
 * NextFrameScheduler to show them again. OnAnimationEnd raises AnimationEnded.
 */
using UnityEngine;

using peldador.Utils;

namespace peldador.MedievalToyWars.TutorialSystem
{
    [RequireComponent(typeof(Animator))]
    [DisallowMultipleComponent]
    public class TutorialAnimation : MonoBehaviour
    {
        public delegate void TutorialAnimationHandler(TutorialAnimation tutorial);
        public event TutorialAnimationHandler AnimationStarted;
        public event TutorialAnimationHandler AnimationEnded;

        private Animator mAnimator = null;
        private bool mIsPlaying = false;

        private Tutorials? _mTutorialToPlay = null;
        public Tutorials TutorialToPlay
        {
            // The getter falls back to Ally, but Play reads the nullable field directly, so Play
            // throws InvalidOperationException unless TutorialToPlay has been set.
            get { return _mTutorialToPlay ?? Tutorials.Ally; }
            set { _mTutorialToPlay = value; }
        }

        private void Awake()
        {
            mAnimator = GetComponent<Animator>();
            mAnimator.enabled = false;
            mIsPlaying = false;
        }

        public void Play()
        {
            // mIsPlaying is never cleared, and Stop only disables the animator, so Play takes
            // effect once per instance.
            if (!mIsPlaying)
            {
                mIsPlaying = true;
                // Renderers are hidden before AnimationStarted fires, so listeners that clone and
                // position UI do so while nothing is visible.
                SetAllRenderersVisibility(false);
                mAnimator.enabled = true;
                mAnimator.Play(_mTutorialToPlay.Value.ToString());

                if (AnimationStarted != null)
                {
                    AnimationStarted(this);
                }

                NextFrameScheduler.Schedule(() => SetAllRenderersVisibility(true));
            }
        }

        private void SetAllRenderersVisibility(bool isVisible)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                renderer.enabled = isVisible;
            }
        }

        public void Stop()
        {
            if (mIsPlaying)
            {
                mAnimator.enabled = false;
            }
        }

        public void OnAnimationEnd()
        {
            if (AnimationEnded != null)
            {
                AnimationEnded(this);
            }
        }
    }
}
