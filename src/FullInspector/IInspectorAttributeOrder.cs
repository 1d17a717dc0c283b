namespace FullInspector {
    /// <summary>
    /// This interface must be implemented by any Attribute that should have an order.
    /// </summary>
    public interface IInspectorAttributeOrder {
        /// <summary>
        /// The order.
        /// </summary>
        double Order { get; }
    }
}
