namespace FullInspector {
    /// <summary>
    /// Used to store settings. To store an individual value, you just need to declare the member
    /// MenuItem. To store something else, Process() can be overridden. The value should be readonly.
    /// </summary>
    public interface fiSettingsProcessor {
        /// <summary>
        /// Runs whatever settings logic an implementer overrides; the value it sets should be
        /// treated as readonly.
        /// </summary>
        void Process();
    }
}
