/*
 * Ends sampling at the vertex time, or earlier on a collision.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryDelimiters {
    public class BasicTrajectoryDelimiter : StopOnCollisionTrajectoryDelimiter {
        public override bool ShouldStop(float currentTime, Vector2 actualPoint, float vertexArriveTime) {
            return currentTime >= vertexArriveTime;
        }
    }
}
