namespace FullSerializer {
    /// <summary>
    /// An enumeration of how fullSerializer should choose to handle serializing members of a type.
    /// </summary>
    public enum fsMemberSerialization {
        /// <summary>
        /// Only members with the [fsProperty] annotation are serialized.
        /// </summary>
        OptIn,

        /// <summary>
        /// All public and serializable fields and all private properties are serialized.
        /// </summary>
        OptOut,

        /// <summary>
        /// Use the member configuration in fsConfig.
        /// </summary>
        Default,
    }
}
