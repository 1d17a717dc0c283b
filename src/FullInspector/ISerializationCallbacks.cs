namespace FullInspector {
    /// <summary>
    /// This interface can be applied to any object that serializes with FullInspector
    /// and wants serialization callbacks.
    /// 
    /// NOTE: The serialization callbacks are only invoked on the directly annotated
    /// MonoBehaviour/ScriptableObject/whatever, ie, the object itself.
    /// </summary>
    public interface ISerializationCallbacks {
        /// <summary>
        /// Called before the object is serialized.
        /// </summary>
        void OnBeforeSerialize();

        /// <summary>
        /// Called after the object is serialized.
        /// </summary>
        void OnAfterSerialize();

        /// <summary>
        /// Called before the object is deserialized.
        /// </summary>
        void OnBeforeDeserialize();

        /// <summary>
        /// Called after the object is deserialized.
        /// </summary>
        void OnAfterDeserialize();
    }
}
