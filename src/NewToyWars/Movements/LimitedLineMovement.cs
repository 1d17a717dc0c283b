/*
 * Adds serialized minimum and maximum limits and a starting travel direction to a movement, keeps
 * the current direction at runtime, and raises OnChangeWay when it flips.
 */
using UnityEngine;

namespace peldador.NewToyWars.Movements {
    public abstract class LimitedLineMovement : BaseMovement {
        public delegate void LimitedLineMovementWayHandler(LimitedLineMovement movement, LinearMovementWay newWay);
        public event LimitedLineMovementWayHandler OnChangeWay;

        [SerializeField]
        float _minimumLimit;
        [SerializeField]
        float _maximumLimit;
        [SerializeField]
        LinearMovementWay _way;

        private LinearMovementWay _mCurrentWay;
        protected float MinimumLimit { get { return _minimumLimit; } }
        protected float MaximumLimit { get { return _maximumLimit; } }

        /// <summary>
        /// Outside play mode this returns the serialized starting value, so the editor shows what
        /// Awake will copy in.
        /// </summary>
        public LinearMovementWay CurrentWay {
            get {
                //if not on play mode, we are editing the propertie
                if(Application.isPlaying) {
                    return _mCurrentWay;
                }
                else {
                    return _way;
                }
            }

            // The event fires only when the new value differs from the old one.
            set {
                LinearMovementWay previousWay = _mCurrentWay;
                _mCurrentWay = value;
                if(!previousWay.Equals(value) && OnChangeWay != null) {
                    OnChangeWay(this, value);
                }
            }
        }

        protected override void Awake() {
            base.Awake();
            _mCurrentWay = _way;
        }
    }
}
