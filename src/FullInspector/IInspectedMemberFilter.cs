namespace FullInspector {
    /// <summary>
    /// An inspected field filter allows you to filter out which fields should
    /// be inspected by a serialized type.
    /// </summary>
    public interface IInspectedMemberFilter {
        /// <summary>
        /// Returns whether the property should be inspected.
        /// </summary>
        /// <param name="property">The property to check if it should be inspected</param>
        /// <returns>true if the property should be inspected</returns>
        bool IsInterested(InspectedProperty property);

        /// <summary>
        /// Returns whether the method should be inspected.
        /// </summary>
        /// <param name="method">The method to check if it should be inspected</param>
        /// <returns>true if the method should be inspected</returns>
        bool IsInterested(InspectedMethod method);
    }
}
