using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    /// <summary>
    /// Calls DoActionDelegate once, a random time after the object wakes, so characters of the same
    /// kind do not start their animations in step. The wait does not run while paused.
    /// </summary>
    [DisallowMultipleComponent]
    public class RandomTimeActionMaker : PausableBehaviour
    {
        public delegate void DoActionHandler();

        [SerializeField]
        private float _minimumTime = 0f;
        [SerializeField]
        private float _maximumTime = 1f;

        private float mRemainingTime;

        /// <summary>
        /// Set by the character in its Awake; first read in an Update, once every Awake has run.
        /// </summary>
        public DoActionHandler DoActionDelegate { get; set; }

        private void Awake()
        {
            mRemainingTime = Random.Range(_minimumTime, _maximumTime);
        }

        protected override void UpdateWhenNotPaused()
        {
            mRemainingTime -= Time.deltaTime;
            if (mRemainingTime <= 0f)
            {
                // Disabled first: the action is made only once.
                enabled = false;
                DoActionDelegate();
            }
        }
    }
}
