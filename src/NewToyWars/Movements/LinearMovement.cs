/*
 * Moves the object back and forth along one axis between two limits, given as offsets from its
 * parent's position, and reverses at each limit. Speed is fixed in Awake. Each frame picks the
 * direction, steps by speed times deltaTime, and writes only the chosen axis.
 */
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Movements {
    [DisallowMultipleComponent]
    public class LinearMovement : LimitedLineMovement {
        [SerializeField]
        LinearMovementDirection _direction;
        [SerializeField]
        float _velocityPerSecond;
        [SerializeField]
        LinearVelocityMode _velocityMode;
        public LinearMovementDirection Direction { get { return _direction; } }

        private float mVelocity;

        protected override void Awake() {
            base.Awake();

            // In PixelPerSecond mode the field is a speed and its sign is dropped; in the other
            // mode it is the time for one full pass. Example: limits -2 and 3 with 2.5 give 5 /
            // 2.5 = 2 units per second.
            if(_velocityMode == LinearVelocityMode.PixelPerSecond) {
                mVelocity = Mathf.Abs(_velocityPerSecond);
            }
            else {
                mVelocity = Mathf.Abs(MinimumLimit - MaximumLimit) / _velocityPerSecond;
            }
        }

        void OnDrawGizmosSelected() {
            // The gizmos draw the limits offset from the camera returned by GetParentCamera, while
            // movement offsets them from the direct parent.
            var cameraParent = gameObject.GetParentCamera(false);

            Gizmos.color = Color.magenta;
            Gizmos.DrawCube(new Vector3(_direction == LinearMovementDirection.Horizontal ? cameraParent.transform.position.x + MinimumLimit : transform.position.x, _direction == LinearMovementDirection.Vertical ? cameraParent.transform.position.y + MinimumLimit : transform.position.y, Constants.LINEAR_MOVEMENT_CUBE_Z_POSITION), Constants.LINEAR_MOVEMENT_CUBE_SIZE);
            Gizmos.DrawCube(new Vector3(_direction == LinearMovementDirection.Horizontal ? cameraParent.transform.position.x + MaximumLimit : transform.position.x, _direction == LinearMovementDirection.Vertical ? cameraParent.transform.position.y + MaximumLimit : transform.position.y, Constants.LINEAR_MOVEMENT_CUBE_Z_POSITION), Constants.LINEAR_MOVEMENT_CUBE_SIZE);
        }

        protected override void CustomUpdate() {
            float currentPosition = 0, minimumLimit = 0, maximumLimit = 0;
            bool changeWay = false;

            switch(_direction) {
                case LinearMovementDirection.Horizontal:
                    currentPosition = transform.position.x;
                    // The limits are recomputed every frame, so moving the parent moves the range
                    // with it.
                    minimumLimit = transform.parent.position.x + MinimumLimit;
                    maximumLimit = transform.parent.position.x + MaximumLimit;
                    break;
                case LinearMovementDirection.Vertical:
                    currentPosition = transform.position.y;
                    minimumLimit = transform.parent.position.y + MinimumLimit;
                    maximumLimit = transform.parent.position.y + MaximumLimit;
                    break;
            }

            switch(CurrentWay) {
                case LinearMovementWay.ToMaximum:
                    changeWay = currentPosition >= maximumLimit;
                    break;
                case LinearMovementWay.ToMinimum:
                    changeWay = currentPosition <= minimumLimit;
                    break;
            }

            // The limit check runs before the step and the position is not clamped, so the object
            // can pass a limit by up to one step. Example: with maximum 3, position 2.95, speed 2
            // and deltaTime 0.05, it moves to 3.05 and reverses on the next frame.
            if(changeWay) {
                CurrentWay = CurrentWay == LinearMovementWay.ToMaximum ? LinearMovementWay.ToMinimum : LinearMovementWay.ToMaximum;
            }

            // Stays 0 for any way value other than the two handled, which leaves the object still.
            int multiplyWay = 0;
            switch(CurrentWay) {
                case LinearMovementWay.ToMaximum:
                    multiplyWay = 1;
                    break;
                case LinearMovementWay.ToMinimum:
                    multiplyWay = -1;
                    break;
            }

            currentPosition += mVelocity * multiplyWay * Time.deltaTime;

            switch(_direction) {
                case LinearMovementDirection.Horizontal:
                    transform.position = new Vector3(currentPosition, transform.position.y, transform.position.z);
                    break;
                case LinearMovementDirection.Vertical:
                    transform.position = new Vector3(transform.position.x, currentPosition, transform.position.z);
                    break;
            }
        }

        public override void Disable() {
            // Turning the component off stops Unity calling Update, so the object stays where it
            // is.
            enabled = false;
        }
    }
}
