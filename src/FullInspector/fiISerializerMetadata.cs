using System;

namespace FullInspector {
    /// <summary>
    /// The interface that serializer metadata objects must implement.
    /// </summary>
    public interface fiISerializerMetadata {
        /// <summary>
        /// The Guid identifies a serializer. The opt-in and opt-out lists name the annotation types
        /// that include or exclude members.
        /// </summary>
        Guid SerializerGuid { get;  }
        Type SerializerType { get; }
        Type[] SerializationOptInAnnotationTypes { get; }
        Type[] SerializationOptOutAnnotationTypes { get; }
    }
}
