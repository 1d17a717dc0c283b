using System;
using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// Defines which kinds of prefabs are valid in the <see cref="VerifyPrefabTypeAttribute"/>
    /// </summary>
    [Flags]
    public enum VerifyPrefabTypeFlags {
        /// <summary>
        /// Each member is its own bit, so several prefab kinds can be combined in one value with |.
        /// For example, Prefab | PrefabInstance is 0x2 | 0x8 = 0x0A, and a check against it matches
        /// either kind.
        /// </summary>
        None = 0x1,

        /// <summary>
        /// The field points directly to a general prefab.
        /// </summary>
        Prefab = 0x2,

        /// <summary>
        /// The field points directly to a prefab of 3D geometry.
        /// </summary>
        ModelPrefab = 0x4,

        /// <summary>
        /// The field points directly to an instance of a general prefab.
        /// </summary>
        PrefabInstance = 0x8,

        /// <summary>
        /// The field points directly to an instance of a model prefab.
        /// </summary>
        ModelPrefabInstance = 0x10,

        /// <summary>
        /// The field points directly to and instance of a general prefab that is missing.
        /// </summary>
        MissingPrefabInstance = 0x20,

        /// <summary>
        /// The field points directly to a disconnect instance of a general prefab.
        /// </summary>
        DisconnectedPrefabInstance = 0x40,

        /// <summary>
        /// The field points directly to a disconnect instance of a model prefab.
        /// </summary>
        DisconnectedModelPrefabInstance = 0x80,
    }
}
