using System;
using System.Collections.Generic;
using System.Linq;

namespace peldador.NewToyWars {
    /// <summary>
    /// Use it for counting stuff with a flag associated. If the flag is different, it wont continue the counting
    /// For example, needed when the user has something set at the moment and wants to verify if an asset was downloaded
    /// It was made to be very flexible
    /// Main assumptions: Calling AddCounter multiple times may not increment depending on the Evaluators used. Retry counters with the same flags are shared counters in this implementation
    /// </summary>
    /// <typeparam name="T">The flag type</typeparam>
    public class RetryCounter<T> {
        private Dictionary<string, T> mFlags = new Dictionary<string, T>();
        private Dictionary<string, int> mCounters = new Dictionary<string,int>();
        private Dictionary<string, int> mLimits = new Dictionary<string, int>();
        private Dictionary<string, Func<bool>> mEvaluators = new Dictionary<string,Func<bool>>();

        public void CreateCounter(string identifier, int? limit = null) {
            mCounters[identifier] = 0;
            if(limit.HasValue) {
                mLimits[identifier] = limit.Value;
            }
        }

        protected void SetCounter(string identifier, int value) {
            mCounters[identifier] = value;
        }

        private void ClearCounter(string identifier) {
            SetCounter(identifier, 0);
        }

        /// <summary>
        /// The count continues only when the flag equals the stored one; a new flag restarts it at
        /// 1.
        /// </summary>
        public void AddCounter(T flag, string identifier) {
            int count = 1;

            if(mFlags.ContainsKey(identifier)) {
                if(mFlags[identifier].Equals(flag)) {
                    count = mCounters[identifier] + 1;
                }
            }

            // The flag is stored even when the evaluator rejects the increment, so a change of
            // flag still resets the next count.
            mFlags[identifier] = flag;

            //if they dont have an evaluator, or if the evaluator verified it.
            if(!mEvaluators.ContainsKey(identifier) || mEvaluators[identifier]())
            {
                SetCounter(identifier, count);
            }

        }

        /// <summary>
        /// If a function is set, AddCounter will only increment it if the evaluator function returns true.
        /// It doesnt need to return true if the flag changed. The flags changes whenever AddCounter is called.
        /// </summary>
        /// <param name="counter">The counter identification</param>
        /// <param name="evaluator">The function to evaluate</param>
        public void SetEvaluator(string counter, Func<bool> evaluator) {
            mEvaluators[counter] = evaluator;
        }

        public int GetCounter(string counter) {
            return mCounters[counter];
        }

        /// <summary>
        /// Throws when the counter has no limit, since the limits dictionary is read without a
        /// check.
        /// </summary>
        public bool IsCounterReached(string counter, bool autoClear = true) {
            if(GetCounter(counter) >= mLimits[counter]) {
                if(autoClear) {
                    ClearCounter(counter);
                }

                return true;
            }
            else {
                return false;
            }
        }

        public void ClearAllCounters() {
            // Keys are copied first because ClearCounter writes to the same dictionary during the
            // loop.
            foreach(var key in mCounters.Keys.ToArray())
            {
                ClearCounter(key);
            }
        }
    }
}
