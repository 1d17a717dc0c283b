using System.Collections.Generic;

namespace FullInspector {
    /// <summary>
    /// This interface is used on MonoBehaviours. It will cause the MonoBehaviour to
    /// serialize itself against Unity's persistence procedures.
    /// </summary>
    public interface ISerializedObject {
        /// <summary>
        /// Whether this type has been restored.
        /// </summary>
        bool IsRestored { get; set; }

        /// <summary>
        /// Extracts serialization state from the appropriate fields.
        /// </summary>
        void SaveState();

        /// <summary>
        /// Retrieves serialization state and stores it into the appropriate fields.
        /// </summary>
        void RestoreState();

        /// <summary>
        /// Unity references used by serialization.
        /// </summary>
        List<UnityEngine.Object> SerializedObjectReferences { get; set; }

        /// <summary>
        /// State keys.
        /// </summary>
        List<string> SerializedStateKeys { get; set; }

        /// <summary>
        /// Serialized information for fields.
        /// </summary>
        List<string> SerializedStateValues { get; set; }    
    }
}
