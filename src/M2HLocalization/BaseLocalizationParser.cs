using UnityEngine;

namespace peldador.M2HLocalization {
    /// <summary>
    /// A source of localized texts, grouped in sessions (sheets) of keys. Load picks the language
    /// whose texts GetText and the Contains checks answer from.
    /// </summary>
    public abstract class BaseLocalizationParser {
        #region Implementation

        /// <summary>
        /// Loads the texts for the given language, or for a fallback; false when none could be loaded.
        /// </summary>
        public abstract bool Load(SystemLanguage systemLanguage);

        public abstract string GetText(string session, string key);

        public abstract bool ContainsSession(string session);

        public abstract bool ContainsKey(string session, string key);

        #endregion
    }
}
