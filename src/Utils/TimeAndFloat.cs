namespace peldador.Utils
{
    /// <summary>
    /// A float (an alpha, for example) paired with the time of a code animation key.
    /// </summary>
    public struct TimeAndFloat
    {
        public TimeAndFloat(float time, float value)
        {
            Time = time;
            Value = value;
        }

        public float Time { get; private set; }

        public float Value { get; private set; }
    }
}
