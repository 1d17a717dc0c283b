using UnityEngine;

namespace peldador.Utils
{
    /// <summary>
    /// A position or offset paired with the time of a code animation key.
    /// </summary>
    public struct TimeAndVector3
    {
        public TimeAndVector3(float time, Vector3 value)
        {
            Time = time;
            Value = value;
        }

        public float Time { get; private set; }

        public Vector3 Value { get; private set; }
    }
}
