namespace FullInspector {
    /// <summary>
    /// An object that provides its own control editor.
    /// </summary>
    public interface tkCustomEditor {
        /// <summary>
        /// Lets the object supply its own editor instead of the default one.
        /// </summary>
        tkControlEditor GetEditor();
    }
}
