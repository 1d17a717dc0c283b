using System;
using UnityEngine;

namespace peldador.Utils
{
    /// <summary>
    /// An animation made in code: a value goes from the initial value through timed keys, and each
    /// subclass writes it to the objects it was activated on. Key times are cumulative from the
    /// start; the value reaches key i at time keyTimes[i], so the animation lasts the last key time.
    /// The CodeAnimationManager activates and advances it.
    /// </summary>
    public abstract class AbstractCodeAnimation
    {
        /// <summary>
        /// Carries the objects the animation was activated on.
        /// </summary>
        public class AnimationEndedEventArgs : EventArgs
        {
            public AnimationEndedEventArgs(object[] objects)
            {
                Objects = objects;
            }

            public object[] Objects { get; private set; }
        }

        /// <summary>
        /// Raised when the last key is reached; a looping animation raises it at the end of every
        /// turn and goes on.
        /// </summary>
        public event EventHandler<AnimationEndedEventArgs> AnimationEnded;

        private float[] mKeyTimes;
        private ValueType[] mKeyValues;
        private ValueType mInitialValue;
        private bool mLoop;

        private object[] mObjects;
        private float mElapsedTime;

        protected AbstractCodeAnimation(float[] keyTimes, ValueType[] keyValues, ValueType initialValue, bool loop)
        {
            mKeyTimes = keyTimes;
            mKeyValues = keyValues;
            mInitialValue = initialValue;
            mLoop = loop;
        }

        internal bool Loop
        {
            get { return mLoop; }
        }

        internal bool IsPaused { get; set; }

        /// <summary>
        /// Writes the value between the two keys, normalizedTime going from 0 to 1 between them.
        /// </summary>
        protected abstract void Lerp(ValueType fromValue, ValueType toValue, float normalizedTime);

        /// <summary>
        /// Receives the objects to animate before the first Lerp.
        /// </summary>
        protected abstract void OnActivateAnimation(params object[] objs);

        /// <summary>
        /// Starts over from time zero on these objects and writes the initial value at once.
        /// </summary>
        internal void Activate(object[] objects)
        {
            mObjects = objects;
            mElapsedTime = 0.0f;
            OnActivateAnimation(objects);
            ApplyTime(0.0f);
        }

        /// <summary>
        /// Moves the time on and writes its value; true when the last key was reached. A looping
        /// animation then wraps to the time past its end, counted from the initial value again.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            float duration = mKeyTimes[mKeyTimes.Length - 1];
            mElapsedTime += deltaTime;

            bool ended = mElapsedTime >= duration;
            if (ended && mLoop)
            {
                mElapsedTime %= duration;
            }

            ApplyTime(ended && !mLoop ? duration : mElapsedTime);
            return ended;
        }

        internal void RaiseAnimationEnded()
        {
            if (AnimationEnded != null)
            {
                AnimationEnded(this, new AnimationEndedEventArgs(mObjects));
            }
        }

        /// <summary>
        /// Finds the first key not yet passed and lerps towards it from the key before (or from the
        /// initial value before the first key).
        /// </summary>
        private void ApplyTime(float time)
        {
            int key = 0;
            while (key < mKeyTimes.Length - 1 && time > mKeyTimes[key])
            {
                key++;
            }

            float fromTime = key == 0 ? 0.0f : mKeyTimes[key - 1];
            ValueType fromValue = key == 0 ? mInitialValue : mKeyValues[key - 1];
            float span = mKeyTimes[key] - fromTime;

            // A key at the same time as the one before is reached at once.
            float normalizedTime = span > 0.0f ? Mathf.Clamp01((time - fromTime) / span) : 1.0f;
            Lerp(fromValue, mKeyValues[key], normalizedTime);
        }
    }
}
