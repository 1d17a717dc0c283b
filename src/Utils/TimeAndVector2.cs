using UnityEngine;

namespace peldador.Utils
{
    /// <summary>
    /// A point paired with the time it is reached at, as the trajectory delimiters sample a path.
    /// </summary>
    public struct TimeAndVector2
    {
        public TimeAndVector2(float time, Vector2 value)
        {
            Time = time;
            Value = value;
        }

        public float Time { get; private set; }

        public Vector2 Value { get; private set; }
    }
}
