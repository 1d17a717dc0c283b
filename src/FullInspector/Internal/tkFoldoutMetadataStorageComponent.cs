/*
 * Storage component for foldout metadata, hidden from the Add Component menu.
 */
using UnityEngine;

namespace FullInspector.Internal {
    [AddComponentMenu("")]
    public class tkFoldoutMetadataStorageComponent : fiBaseStorageComponent<tkFoldoutGraphMetadataSerializer> {
    }
}
