namespace FullInspector.Internal {
    /// <summary>
    /// A proxy around a value whose state can be saved and loaded.
    /// </summary>
    public interface fiIValueProxyAPI {
        /// <summary>
        /// SaveState and LoadState store and bring back the proxied Value.
        /// </summary>
        object Value { get; set; }
        void SaveState();
        void LoadState();
    }
}
