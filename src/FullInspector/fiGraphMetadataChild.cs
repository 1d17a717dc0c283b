using FullInspector.Internal;
using System;

namespace FullInspector {
    /// <summary>
    /// An internal struct that is used to reference another fiGraphMetadata object, useful for persistence
    /// between Unity AppDomain resets.
    /// </summary>
    public struct fiGraphMetadataChild {
        /// <summary>
        /// Holds a reference to another fiGraphMetadata so that metadata can be reached as a child
        /// of its parent.
        /// </summary>
        public fiGraphMetadata Metadata;
    }
}
