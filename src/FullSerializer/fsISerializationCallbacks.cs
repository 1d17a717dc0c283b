using System;

namespace FullSerializer {
    /// <summary>
    /// A serialization callback interface used during deserialization and serialization.
    /// </summary>
    public interface fsISerializationCallbacks {
        /// <summary>
        /// The callbacks run in pairs around each pass. The After-serialize and Before-deserialize
        /// calls receive data by ref and may replace it.
        /// </summary>
        void OnBeforeSerialize(Type storageType);
        void OnAfterSerialize(Type storageType, ref fsData data);
        void OnBeforeDeserialize(Type storageType, ref fsData data);
        void OnAfterDeserialize(Type storageType);
    }
}
