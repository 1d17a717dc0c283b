/*
 * Samples the arc past its vertex until it falls to a fixed height, or until it collides.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryDelimiters {
    public class CompleteTrajectoryDelimiter : StopOnCollisionTrajectoryDelimiter {
        private float mMinimumY;

        public CompleteTrajectoryDelimiter(float timeIncrement, float zCoordinateToTestLinecasts, float distanceToCalculateCollisionSquared, float minimumY)
            : base(timeIncrement, zCoordinateToTestLinecasts, distanceToCalculateCollisionSquared) {
                mMinimumY = minimumY;
        }

        public CompleteTrajectoryDelimiter()
            : this(Constants.TRAJECTORY_DELIMITER_TIME_INCREMENT, Constants.Z_COORDINATE_TO_TEST_LINECASTS, Constants.TRAJECTORY_DELIMITER_DISTANCE_TO_CALCULATE_COLLISION_SQUARED, Constants.COMPLETE_TRAJECTORY_MINIMUM_Y) {
        }

        /// <summary>
        /// Ignores time; sampling ends once a point is at or below mMinimumY.
        /// </summary>
        public override bool ShouldStop(float currentTime, Vector2 actualPoint, float vertexArriveTime) {
            return actualPoint.y <= mMinimumY;
        }
    }
}
