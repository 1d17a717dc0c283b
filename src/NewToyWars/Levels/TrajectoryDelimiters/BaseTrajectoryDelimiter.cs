/*
 * Contract for sampling a launch into a TrajectoryPayload of points and length.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryDelimiters {
    public abstract class BaseTrajectoryDelimiter {
        public abstract TrajectoryPayload GetPoints(Vector2 startingPosition, Vector2 launchVelocity, Vector2 targetPosition, float vertexArriveTime, float yAcceleration);
    }
}
