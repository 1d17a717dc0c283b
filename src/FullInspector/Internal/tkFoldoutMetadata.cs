/*
 * Persistent foldout state; ShouldSerialize returns true only while the foldout is collapsed.
 */
using System;

namespace FullInspector.Internal {
    [Serializable]
    public class tkFoldoutMetadata : IGraphMetadataItemPersistent {
        public bool IsExpanded = false;
        bool IGraphMetadataItemPersistent.ShouldSerialize() {
            return IsExpanded == false;
        }
    }
}
