/*
 * Default context holding a GUIContent label; tk<T> uses it as the context type.
 */
using UnityEngine;

namespace FullInspector {
    public class tkDefaultContext : tkContextLabelRequest {
        public GUIContent Label { get; set; }
    }
    public class tk<T> : tk<T, tkDefaultContext> {
    }
}
