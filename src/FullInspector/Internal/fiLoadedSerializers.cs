/*
 * Reports FullSerializerMetadata as both the default serializer provider and the only loaded one;
 * each read of the array property builds a new array.
 */
using System;
using FullInspector.Serializers.FullSerializer;

namespace FullInspector.Internal {
    public class fiLoadedSerializers : fiILoadedSerializers {
        public Type DefaultSerializerProvider {
            get { return typeof(FullSerializerMetadata); }
        }
        public Type[] AllLoadedSerializerProviders {
            get { return new[] { typeof(FullSerializerMetadata) }; }
        }
    }
}
