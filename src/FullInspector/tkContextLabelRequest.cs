using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// A context that carries a label.
    /// </summary>
    public interface tkContextLabelRequest {
        /// <summary>
        /// Lets a context expose and replace the label a control draws.
        /// </summary>
        GUIContent Label { get; set; }
    }
}
