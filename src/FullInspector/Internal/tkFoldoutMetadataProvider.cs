namespace FullInspector.Internal {
    /// <summary>
    /// This stores information on how children should be displayed in a foldout group.
    /// </summary>
    public class tkFoldoutMetadataProvider : fiPersistentEditorStorageMetadataProvider<tkFoldoutMetadata, tkFoldoutGraphMetadataSerializer> {
    }
}
