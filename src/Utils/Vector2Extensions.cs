using UnityEngine;

namespace peldador.Utils
{
    public static class Vector2Extensions
    {
        /// <summary>
        /// Squared, so distances can be compared with squared thresholds without a square root.
        /// Example: (0,0) to (3,4) gives 25.
        /// </summary>
        public static float GetDistanceSquared(this Vector2 from, Vector2 to)
        {
            return (to - from).sqrMagnitude;
        }

        /// <summary>
        /// Direction angle in radians from the positive x axis, from -PI to PI: (0,1) gives PI/2,
        /// and vectors pointing down give negative angles.
        /// </summary>
        public static float GetAngle(this Vector2 vector)
        {
            return Mathf.Atan2(vector.y, vector.x);
        }
    }
}
