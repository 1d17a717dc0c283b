namespace FullInspector {
    /// <summary>
    /// Implement this interface on any IGraphMetadataItem class to indicate
    /// that the metadata item should be serialized in the inspector graph.
    /// </summary>
    public interface IGraphMetadataItemPersistent {
        /// <summary>
        /// Should the metadata item be serialized?
        /// </summary>
        /// <returns>If the metadata item should be serialized</returns>
        bool ShouldSerialize();
    }
}
