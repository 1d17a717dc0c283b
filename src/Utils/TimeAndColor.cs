using UnityEngine;

namespace peldador.Utils
{
    /// <summary>
    /// A color paired with the time of a code animation key.
    /// </summary>
    public struct TimeAndColor
    {
        public TimeAndColor(float time, Color value)
        {
            Time = time;
            Value = value;
        }

        public float Time { get; private set; }

        public Color Value { get; private set; }
    }
}
