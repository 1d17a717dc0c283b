using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// Editor that is useful for displaying information about a tkIControl hierarchy.
    /// </summary>
    public class tkControlEditor {
        /// <summary>
        /// Is debugging information displayed?
        /// </summary>
        public bool Debug = false;

        public tkIControl Control;
        public object Context;

        public tkControlEditor(tkIControl control)
            : this(false, control) {

        }

        public tkControlEditor(bool debug, tkIControl control) {
            Debug = debug;
            Control = control;

            // Numbering restarts at zero for each editor; InitializeId advances currId by
            // reference.
            int currId = 0;
            control.InitializeId(ref currId);
        }
    }
}
