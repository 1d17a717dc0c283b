namespace FullInspector {
    /// <summary>
    /// Represents a comment type.
    /// </summary>
    public enum CommentType {
        /// <summary>
        /// No comment type. Will not display the comment.
        /// </summary>
        None,

        /// <summary>
        /// Informational.
        /// </summary>
        Info,

        /// <summary>
        /// A warning.
        /// </summary>
        Warning,

        /// <summary>
        /// An error.
        /// </summary>
        Error
    }
}
