using FullInspector.LayoutToolkit;
using UnityEngine;

namespace FullInspector.LayoutToolkit {
    /// <summary>
    /// Used in the <see cref="fiLayout.BeginHorizontal"/> and <see cref="fiLayout.BeginVertical"/> commands
    /// to determine how the group resizes to fit the specified width/height.
    /// </summary>
    public enum fiExpandMode {
        /// <summary>
        /// The remaining space from all <see cref="fiExpandMode.Fixed"/> controls is evenly
        /// divided amongst all controls in an <see cref="fiExpandMode.Expand"/> mode.
        /// </summary>
        Expand,

        /// <summary>
        /// The control will fixed to the given width/height.
        /// </summary>
        Fixed,
    }
}
