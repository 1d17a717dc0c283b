using UnityEngine;

namespace peldador.Utils
{
    /// <summary>
    /// A scale paired with the time of a code animation key, as the game constants list them.
    /// </summary>
    public struct TimeAndScale
    {
        public TimeAndScale(float time, Vector3 scale)
        {
            Time = time;
            Scale = scale;
        }

        public float Time { get; private set; }

        public Vector3 Scale { get; private set; }
    }
}
