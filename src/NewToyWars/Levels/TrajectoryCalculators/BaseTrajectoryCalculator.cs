/*
 * Contract for trajectory math: a vertical gravity value, a launch velocity between two points,
 * and a flight time for that launch.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryCalculators {
    public abstract class BaseTrajectoryCalculator {
        public abstract float GetGravity();

        public abstract Vector2 CalculateLaunchVelocity(Vector2 targetPosition, Vector2 originPosition);

        public abstract float CalculateTimeToArrive(Vector2 launchVelocity, Vector2 targetPosition, Vector2 originPosition);
    }
}
