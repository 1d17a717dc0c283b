using System;
using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// A simple interface that can be added to a <see cref="BaseScriptableObject"/> that provides plumbing to unify code around
    /// persisting and resetting metadata between domain reloads.
    /// </summary>
    public interface fiIPersistentMetadataProvider {
        /// <summary>
        /// Both methods take the Unity object that owns the metadata. MetadataType tells callers
        /// which metadata type this provider handles.
        /// </summary>
        void RestoreData(UnityEngine.Object target);
        void Reset(UnityEngine.Object target);
        Type MetadataType { get; }
    }
}
