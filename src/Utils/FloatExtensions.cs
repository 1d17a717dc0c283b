/*
 * Provides tolerance-based comparison, range tests and normalisation for floats.
 */
namespace peldador.Utils
{
    using UnityEngine;

    public static class FloatExtensions
    {
        private const float EPSILON = 0.001f;

        /// <summary>
        /// The test is strict, so a difference of exactly the precision counts as not approximate.
        /// </summary>
        public static bool Aproximate(this float num1, float num2, float precision = FloatExtensions.EPSILON)
        {
            return Mathf.Abs(num1 - num2) < precision;
        }

        public static int Compare(this float num1, float num2, float precision = FloatExtensions.EPSILON)
        {
            var difference = num1 - num2;

            // For example, 1.0 against 1.0005 gives 0, 2 against 1 gives 1, and 1 against 2 gives
            // -1.
            return Mathf.Abs(difference) < precision ? 0 : (int)Mathf.Sign(difference);
        }

        public static bool Between(this float value, float lesser, float greater)
        {
            // Compares the distance from the midpoint with the half-width, so the order of the
            // bounds does not matter and both ends are excluded: 3 in 1..5 gives |6-6| = 0 < 4,
            // true, while 5 gives |10-6| = 4, false.
            return Mathf.Abs(value * 2 - (greater + lesser)) < Mathf.Abs(greater - lesser);
        }

        public static float GetPercentageBetween(float value, float minimum, float maximum)
        {
            float length = maximum - minimum;
            value = Mathf.Clamp(value, minimum, maximum);

            // For example, 7 in 5..15 gives 0.2; equal bounds give 0/0, which is NaN.
            return (value - minimum) / length;
        }
    }
}
