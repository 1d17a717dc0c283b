using System;
using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// A control that can edit an object and report its height.
    /// </summary>
    public interface tkIControl {
        /// <summary>
        /// Edit returns the value it edited, which may be a new object. InitializeId takes nextId
        /// by ref so that each control claims ids in sequence.
        /// </summary>
        object Edit(Rect rect, object obj, object context, fiGraphMetadata metadata);
        float GetHeight(object obj, object context, fiGraphMetadata metadata);
        void InitializeId(ref int nextId);
        Type ContextType { get; }
    }
}
