using System.Collections.Generic;

namespace FullInspector.Internal {
    /// <summary>
    /// A dictionary whose unused entries can be removed after a cull zone.
    /// </summary>
    public interface ICullableDictionary<TKey, TValue> {
        TValue this[TKey key] { get; set; }
        bool TryGetValue(TKey key, out TValue value);
        /// <summary>
        /// Reads and writes made between BeginCullZone and EndCullZone mark entries as used.
        /// Entries left unmarked can then be dropped.
        /// </summary>
        void BeginCullZone();
        void EndCullZone();
        IEnumerable<KeyValuePair<TKey, TValue>> Items { get; }
        bool IsEmpty { get; }
    }
}
