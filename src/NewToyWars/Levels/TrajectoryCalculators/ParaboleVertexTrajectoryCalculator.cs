/*
 * Computes a launch whose arc peaks at the target. The vertical speed comes from Physics.gravity.y
 * over the height gap with a zero end speed. The flight time is how long gravity takes to bring
 * that speed to zero. The horizontal speed covers the x gap in that time.
 */
using UnityEngine;
using peldador.Physics;

namespace peldador.NewToyWars.Levels.TrajectoryCalculators {
    public class ParaboleVertexTrajectoryCalculator : BaseTrajectoryCalculator {
        public override float GetGravity() {
            return UnityEngine.Physics.gravity.y;
        }

        public override Vector2 CalculateLaunchVelocity(Vector2 targetPosition, Vector2 originPosition) {
            var gravity = GetGravity();
            var yDifference = targetPosition.y - originPosition.y;
            // Zero is passed as the end speed, so the target sits at the top of the arc.
            var yVelocity = SimulatedPhysicsHelper.CalculateStartVelocityTorricelli(0, gravity, yDifference);
            var time = SimulatedPhysicsHelper.CalculateTimeWithVelocityAndAcceleration(yVelocity, 0, gravity);
            var xVelocity = SimulatedPhysicsHelper.CalculateUniformVelocity(originPosition.x, targetPosition.x, time);
            var launchVelocity = new Vector2(xVelocity, yVelocity);
            return launchVelocity;
        }

        /// <summary>
        /// Only the launch's vertical speed and gravity are used; the two positions do not affect
        /// the result.
        /// </summary>
        public override float CalculateTimeToArrive(Vector2 launchVelocity, Vector2 targetPosition, Vector2 originPosition) {
            var gravity = GetGravity();
            var time = SimulatedPhysicsHelper.CalculateTimeWithVelocityAndAcceleration(launchVelocity.y, 0, gravity);
            return time;
        }
    }
}
