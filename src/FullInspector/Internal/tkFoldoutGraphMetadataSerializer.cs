/*
 * Serializable graph metadata serializer specialized for foldout metadata.
 */
using System;

namespace FullInspector.Internal {
    [Serializable]
    public class tkFoldoutGraphMetadataSerializer : fiGraphMetadataSerializer<tkFoldoutMetadata> {
    }
}
