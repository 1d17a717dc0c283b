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
    }
}
