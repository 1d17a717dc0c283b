/*
 * Binds the behavior base class to the FullSerializer serializer.
 */
namespace FullInspector {
    public abstract class BaseBehavior : BaseBehavior<FullSerializerSerializer> { }
}
