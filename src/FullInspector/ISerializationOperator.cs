namespace FullInspector {
    /// <summary>
    /// A serialization operator is used by FullSerializer to provide certain operations
    /// that it normally couldn't do on its own. For example, Unity objects are serialized
    /// as ID's and require the serializer to have access to the storage data structures for
    /// reading the actual Unity Object, the serialization operator abstracts this so the
    /// serializer does not know which backing container is being used or how it's being
    /// backed.
    /// </summary>
    public interface ISerializationOperator {
        /// <summary>
        /// Given a storage id, get the corresponding Unity object. If the storageId is
        /// invalid, the method MUST return null.
        /// </summary>
        /// <param name="storageId">-1 if you want no object, otherwise a storage id
        /// stored from StoreObjectReference</param>
        UnityEngine.Object RetrieveObjectReference(int storageId);

        /// <summary>
        /// Store the given UnityObject in persistent storage and return the ID that can
        /// be used to retrieve it later. If the Unity object is non-persistent and cannot get
        /// serialized, you MUST return -1.
        /// 
        /// NOTE: If the Unity object is already being serialized (ie, this Unity object is already
        /// on the call stack), then calling StoreObjectReference will cause a StackOverflowException.
        /// If FullSerializer is serializing the same object multiple times and it's too much work
        /// for you to cache object storage IDs, you can avoid these cycles by caching the storage
        /// IDs in some Dictionary.
        /// </summary>
        /// <param name="obj">The object to store</param>
        int StoreObjectReference(UnityEngine.Object obj);
    }
}
