using System.Collections.Generic;

namespace FullInspector {
    /// <summary>
    /// An MonoBehaviour can implement this interface if it wants to provide <see cref="AttributeProcessor"/>s that
    /// are not a part of the <see cref="GlobalModificationDatabase"/>.
    /// </summary>
    public interface fiICollectionAttributeProvider {
        /// <summary>
        /// Returns extra attribute objects for this provider, kept apart from the global
        /// modification database.
        /// </summary>
        IEnumerable<object> GetAttributes();
    }
}
