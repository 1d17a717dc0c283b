namespace FullInspector.Internal {
    /// <summary>
    /// Storage for graph metadata that can be restored onto a target.
    /// </summary>
    public interface fiIGraphMetadataStorage {
        /// <summary>
        /// Reapplies the stored metadata onto the given Unity object.
        /// </summary>
        void RestoreData(UnityEngine.Object target);
    }
}
