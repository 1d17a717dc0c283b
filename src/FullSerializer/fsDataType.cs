namespace FullSerializer {
    /// <summary>
    /// The different serialization data types supported by the fsData class.
    /// </summary>
    public enum fsDataType {
        /// <summary>
        /// Double and Int64 are separate kinds, so integers and floating values keep their type.
        /// </summary>
        Array,
        Object,
        Double,
        Int64,
        Boolean,
        String,
        Null,
    }
}
