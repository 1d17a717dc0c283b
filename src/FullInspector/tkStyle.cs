/*
 * Abstract style that is activated and deactivated on an object within a context.
 */
namespace FullInspector {
    public abstract class tkStyle<T, TContext> {
        public abstract void Activate(T obj, TContext context);
        public abstract void Deactivate(T obj, TContext context);
    }
}
