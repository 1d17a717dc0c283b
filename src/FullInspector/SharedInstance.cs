/*
 * Shared instance of T that uses the FullSerializer serializer.
 */
namespace FullInspector {
    public abstract class SharedInstance<T>
        : SharedInstance<T, FullSerializerSerializer> { }
}
