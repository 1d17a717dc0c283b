using System;

namespace FullInspector.Internal {
    /// <summary>
    /// Provides the serializers that are loaded.
    /// </summary>
    public interface fiILoadedSerializers {
        /// <summary>
        /// DefaultSerializerProvider is used when none is chosen; AllLoadedSerializerProviders
        /// lists every provider type that is available.
        /// </summary>
        Type DefaultSerializerProvider { get; }
        Type[] AllLoadedSerializerProviders { get; }
    }
}
