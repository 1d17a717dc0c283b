/*
 * Moves the object horizontally between two limits and sets its height from a sine of its progress
 * across that range, so it weaves up and down while going back and forth. Limits and horizontal
 * speed are fixed in Awake. Each frame it flips direction at a limit, steps, clamps to the limit
 * and recomputes y. Disable stops the flips, the clamping and the height changes.
 */
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Movements {
    [DisallowMultipleComponent]
    public class SenoidalMovement : LimitedLineMovement {
        [SerializeField]
        float _timeToTravel;
        [SerializeField]
        float _frequencyMultiplier;
        [SerializeField]
        float _waveLengthMultiplier;
        [SerializeField]
        float _yOffset;
        [SerializeField]
        bool _invertSine;

        bool mIsDisabled;
        float mXVelocity;

        float mMinimumLimit, mMaximumLimit;
        float mLimitDifference;

        float WaveLengthMultiplier { get { return _waveLengthMultiplier * 0.3f; } }
        float YOffset { get { return _yOffset + 0.3f; } }

        protected override void Awake() {
            base.Awake();
            mIsDisabled = false;
            // Unlike LinearMovement's limits, these use the parent's position at Awake, so later
            // parent moves do not shift the range. Example: limits -4 and 4 with a travel time of
            // 2 give 4 units per second.
            mMinimumLimit = transform.parent.position.x + MinimumLimit;
            mMaximumLimit = transform.parent.position.x + MaximumLimit;
            mLimitDifference = mMaximumLimit - mMinimumLimit;
            mXVelocity = mLimitDifference/_timeToTravel;
        }

        float GetYPosition(float xPosition, float minimumLimit, float limitDifference, int directionMultiplier) {
            float difference = (xPosition - minimumLimit);
            // Progress across the range maps to a phase from 0 to 2π, scaled by the frequency.
            // Example: at the midpoint with frequency 1, the phase is π, the sine is 0, and y is
            // the parent's y plus YOffset.
            float position = difference / limitDifference * Mathf.PI * 2;
            return transform.parent.position.y + YOffset + Mathf.Sin(position * _frequencyMultiplier) * WaveLengthMultiplier * directionMultiplier;
        }

        void OnDrawGizmosSelected() {
            var cameraParent = gameObject.GetParentCamera(false);

            Gizmos.color = Color.magenta;
            Gizmos.DrawCube(new Vector3(cameraParent.transform.position.x + MinimumLimit, transform.position.y, Constants.LINEAR_MOVEMENT_CUBE_Z_POSITION), Constants.LINEAR_MOVEMENT_CUBE_SIZE);
            Gizmos.DrawCube(new Vector3(cameraParent.transform.position.x + MaximumLimit, transform.position.y, Constants.LINEAR_MOVEMENT_CUBE_Z_POSITION), Constants.LINEAR_MOVEMENT_CUBE_SIZE);
        }

        protected override void CustomUpdate() {
            bool changeWay = false;

            float currentXPosition = transform.position.x;
            float currentYPosition = transform.position.y;

            switch(CurrentWay) {
                case LinearMovementWay.ToMaximum:
                    changeWay = currentXPosition >= mMaximumLimit;
                    break;
                case LinearMovementWay.ToMinimum:
                    changeWay = currentXPosition <= mMinimumLimit;
                    break;
            }

            if(changeWay && !mIsDisabled) {
                CurrentWay = CurrentWay == LinearMovementWay.ToMaximum ? LinearMovementWay.ToMinimum : LinearMovementWay.ToMaximum;
            }

            int multiplyWay = 0;
            switch(CurrentWay) {
                case LinearMovementWay.ToMaximum:
                    multiplyWay = 1;
                    break;
                case LinearMovementWay.ToMinimum:
                    multiplyWay = -1;
                    break;
            }

            // With inversion on, the amplitude's sign follows the direction, so the return pass
            // mirrors the outgoing wave.
            int sinMultiplier = _invertSine ? multiplyWay : 1;
            float newXPosition = currentXPosition + mXVelocity * multiplyWay * Time.deltaTime;
            // While disabled, x keeps advancing in the last direction with no reversal or
            // clamping, and y stays where it was.
            if(!mIsDisabled) {
                if(CurrentWay == LinearMovementWay.ToMaximum && newXPosition >= mMaximumLimit) {
                    newXPosition = mMaximumLimit;
                }
                else if(CurrentWay == LinearMovementWay.ToMinimum && newXPosition <= mMinimumLimit) {
                    newXPosition = mMinimumLimit;
                }

                currentYPosition = GetYPosition(newXPosition, mMinimumLimit, mLimitDifference, sinMultiplier);
            }
            currentXPosition = newXPosition;

            transform.position = new Vector3(currentXPosition, currentYPosition, transform.position.z);
        }

        public override void Disable() {
            mIsDisabled = true;
        }

        void OnValidate() {
            // Keeps the frequency a multiple of 0.5 and rounds other values to a whole number, so
            // 1.3 becomes 1 and 1.5 stays. At such a frequency the phase at each limit is a
            // multiple of π, so y sits at the same baseline at both ends.
            if(_frequencyMultiplier % 0.5f != 0) {
                _frequencyMultiplier = Mathf.Round(_frequencyMultiplier);
            }
        }
    }
}
