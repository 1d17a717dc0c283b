using System;
using UnityEngine;

namespace peldador.Utils
{
    /// <summary>
    /// Splits arrays of timed keys into the key times and key values the code animations take.
    /// Values come boxed, as ValueType[], the form those animations expect.
    /// </summary>
    public static class TimeAndValueExtensions
    {
        public static float[] GetTimes(this TimeAndScale[] timesAndScales)
        {
            return Array.ConvertAll(timesAndScales, timeAndScale => timeAndScale.Time);
        }

        public static ValueType[] GetScales(this TimeAndScale[] timesAndScales)
        {
            return Array.ConvertAll(timesAndScales, timeAndScale => (ValueType)timeAndScale.Scale);
        }

        /// <summary>
        /// The scale of the first key, used as the animation's initial value.
        /// </summary>
        public static Vector3 GetFirstScale(this TimeAndScale[] timesAndScales)
        {
            return timesAndScales[0].Scale;
        }

        public static float[] GetTimes(this TimeAndFloat[] timesAndFloats)
        {
            return Array.ConvertAll(timesAndFloats, timeAndFloat => timeAndFloat.Time);
        }

        public static ValueType[] GetValues(this TimeAndFloat[] timesAndFloats)
        {
            return Array.ConvertAll(timesAndFloats, timeAndFloat => (ValueType)timeAndFloat.Value);
        }

        /// <summary>
        /// The value of the first key, used as the animation's initial value.
        /// </summary>
        public static float GetFirstValue(this TimeAndFloat[] timesAndFloats)
        {
            return timesAndFloats[0].Value;
        }
    }
}
