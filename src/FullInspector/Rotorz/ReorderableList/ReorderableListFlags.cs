using System;
using UnityEngine;

namespace FullInspector.Rotorz.ReorderableList {
    /// <summary>
    /// Flags for a <see cref="ReorderableListControl"/> or <see cref="ReorderableListProperty"/>.
    /// </summary>
    [Flags()]
    public enum ReorderableListFlags {
        /// <summary>
        /// List is read-only; items cannot be re-ordered by user.
        /// </summary>
        DisableReordering = 1,

        /// <summary>
        /// Do not show <strong>add</strong> item button.
        /// </summary>
        HideAddButton = 2,

        /// <summary>
        /// Do not show <strong>remove</strong> item buttons.
        /// </summary>
        HideRemoveButtons = 4,

        /// <summary>
        /// Do not show context menu.
        /// </summary>
        DisableContextMenu = 8,

        /// <summary>
        /// Disable <strong>duplicate</strong> item command in context menu.
        /// </summary>
        DisableDuplicateCommand = 16,

        /// <summary>
        /// Disable auto-focus of the embedded <see cref="ReorderableListControl"/>.
        /// </summary>
        DisableAutoFocus = 32,

        /// <summary>
        /// Show associated indice for each item.
        /// </summary>
        ShowIndices = 64,

        /// <summary>
        /// Disable clipping to the Inspector window to support nested lists.
        /// </summary>
        DisableClipping = 128,


    }
}
