/*
 * Samples a projectile's path at fixed time steps and cuts it at the first collider hit.
 * Subclasses decide when to stop through ShouldStop. Points gather in a buffer until they are far
 * enough from the last tested point. Then that segment is line-cast, a hit is narrowed down by
 * binary search, and the buffer is flushed into the result. The payload length is the chord from
 * the start to the vertex plus the chord from the vertex to the end.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using peldador.Utils;
using peldador.Physics;

namespace peldador.NewToyWars.Levels.TrajectoryDelimiters {
    public abstract class StopOnCollisionTrajectoryDelimiter : BaseTrajectoryDelimiter {
        /// <summary>
        /// Depth at which both segment ends are placed for line casts.
        /// </summary>
        private float mZCoordinateToTestLinecasts;
        private float mTimeIncrement;
        /// <summary>
        /// Squared distance the path must cover before a segment is tested.
        /// </summary>
        private float mDistanceToCalculateCollisionSquared;

        /// <summary>
        /// Called after each step with the advanced time and the newest point.
        /// </summary>
        public abstract bool ShouldStop(float currentTime, Vector2 actualPoint, float vertexArriveTime);

        public StopOnCollisionTrajectoryDelimiter(float timeIncrement, float zCoordinateToTest, float distanceToCalculateCollisionSquared) {
            this.mTimeIncrement = timeIncrement;
            this.mZCoordinateToTestLinecasts = zCoordinateToTest;
            this.mDistanceToCalculateCollisionSquared = distanceToCalculateCollisionSquared;
        }

        public StopOnCollisionTrajectoryDelimiter()
            : this(Constants.TRAJECTORY_DELIMITER_TIME_INCREMENT, Constants.Z_COORDINATE_TO_TEST_LINECASTS, Constants.TRAJECTORY_DELIMITER_DISTANCE_TO_CALCULATE_COLLISION_SQUARED) {
        }

        /// <summary>
        /// Both ends are moved onto one z plane, so the 2D path is tested against colliders at that
        /// depth.
        /// </summary>
        private bool TestSegmentCollision(Vector3 startingPoint, Vector3 endingPoint) {
            startingPoint.z = endingPoint.z = mZCoordinateToTestLinecasts;
            var hasCollided = UnityEngine.Physics.Linecast(startingPoint, endingPoint);
            return hasCollided;
        }

        private int MakeBinaryCollisionTest(List<TimeAndVector2> pointsAndTimes) {
            return MakeBinaryCollisionTest(pointsAndTimes, 0, pointsAndTimes.Count);
        }

        /// <summary>
        /// Halves the range, keeping the half whose first-to-middle segment hits, and stops at two
        /// or fewer points. Example with 5 points: if 0 to 2 hits, it searches 0 to 1 and returns
        /// 0; otherwise it searches 2 to 3 and returns 2.
        /// </summary>
        private int MakeBinaryCollisionTest(List<TimeAndVector2> pointsAndTimes, int startIndex, int size) {
            if(size <= 2) {
                return startIndex;
            }
            var halfSize = size / 2;
            var middleIndex = startIndex + halfSize;
            var firstPoint = pointsAndTimes[startIndex].Value;
            
            var lastPoint = pointsAndTimes[middleIndex].Value;

            var collided = TestSegmentCollision(firstPoint, lastPoint);
            return MakeBinaryCollisionTest(pointsAndTimes, collided ? startIndex : middleIndex, collided ? halfSize : halfSize - (size % 2 == 0 ? 1 : 0));
        }

        /// <summary>
        /// The do-while loop always samples at least one point, so the First and Last calls below
        /// always have a point.
        /// </summary>
        public sealed override TrajectoryPayload GetPoints(Vector2 startingPosition, Vector2 launchVelocity, Vector2 targetPosition, float vertexArriveTime, float yAcceleration) {
            var time = 0f;
            var vertexLength = 0f;
            var incrementCount = 0;
            var hasCollided = false;
            var hasJustPassedVertexPoint = false;
            var timeAndPoints = new List<TimeAndVector2>();
            var points = new List<Vector2>();
            Vector2 previousPoint = default(Vector2), actualPoint = default(Vector2);
            Vector2? vertexPoint = null;
            do {
                actualPoint = new Vector2(
                    SimulatedPhysicsHelper.CalculateUniformFinalPosition(startingPosition.x, launchVelocity.x, time),
                    SimulatedPhysicsHelper.CalculateUniformVariatedFinalPosition(startingPosition.y, launchVelocity.y, yAcceleration, time)
                );
                var timeAndPoint = new TimeAndVector2(time, actualPoint);
                timeAndPoints.Add(timeAndPoint);

                // The first sample seeds the reference point for distance tests.
                if(incrementCount == 0) {
                    previousPoint = actualPoint;
                }
                if (incrementCount > 0 && previousPoint.GetDistanceSquared(actualPoint) >= mDistanceToCalculateCollisionSquared) {
                    var startingVector = (Vector3)previousPoint;
                    var endingVector = (Vector3)actualPoint;
                    hasCollided = TestSegmentCollision(startingVector, endingVector);
                    if (hasCollided) {
                        var finalIndex = MakeBinaryCollisionTest(timeAndPoints);
                        // While nothing has been flushed, at least one point is kept, so the
                        // result is not empty after an early hit.
                        timeAndPoints = new List<TimeAndVector2>(timeAndPoints.Take(points.Count == 0 ? Math.Max(finalIndex, 1) : finalIndex));
                    }
                    previousPoint = actualPoint;

                    foreach (var item in timeAndPoints) {
                        var itemPoint = item.Value;
                        points.Add(itemPoint);
                        // The first flushed point at or after vertexArriveTime becomes the vertex.
                        if (!hasJustPassedVertexPoint && item.Time >= vertexArriveTime) {
                            hasJustPassedVertexPoint = true;
                            vertexPoint = item.Value;
                            vertexLength = Vector2.Distance(points.First(), vertexPoint.Value);
                        }
                    }
                    timeAndPoints.Clear();
                }
                time += mTimeIncrement;
                incrementCount++;

            } while (!this.ShouldStop(time, actualPoint, vertexArriveTime) && !hasCollided);
            
            // Points still buffered when the loop ends are appended without the vertex check.
            foreach (var item in timeAndPoints) {
                var itemPoint = item.Value;
                points.Add(itemPoint);
            }
            if (!hasJustPassedVertexPoint) {
                var buildingTrajectoryStartPoint = points.First();
                var buildingTrajectoryEndPoint = points.Last();
                vertexLength = Vector2.Distance(buildingTrajectoryStartPoint, buildingTrajectoryEndPoint);
            }
            // Example: start (0,0), vertex (3,4), last (6,0) gives a length of 5 + 5 = 10.
            var length = vertexLength;
            if (hasJustPassedVertexPoint) {
                var lastPoint = points.Last();
                if (lastPoint != vertexPoint.Value) {
                    length += Vector2.Distance(vertexPoint.Value, lastPoint);
                }
            }

            var trajectoryPayload = new TrajectoryPayload(points.ToArray(), length);
            return trajectoryPayload;
        }
    }
}
