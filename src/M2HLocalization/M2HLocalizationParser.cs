/*
 * Adapts the M2H Language class to the localization parser interface, choosing a supported
 * language and looking up text by session and key.
 */
using System.Linq;
using UnityEngine;
using peldador.Utils;

namespace peldador.M2HLocalization {
    public class M2HLocalizationParser : BaseLocalizationParser {
        #region Constants
        private readonly SystemLanguage DEFAULT_LANGUAGE = SystemLanguage.English; 
        #endregion

        #region Implementation

        #region IParser implementation
        /// <summary>
        /// Tries the requested language, then the settings default code, then English, then the
        /// first supported language, and switches to the first candidate found in the supported
        /// list. It returns false only if that last candidate is also missing; otherwise it returns
        /// whatever SwitchLanguage reports.
        /// </summary>
        public override bool Load(SystemLanguage systemLanguage) {
            var m2hLanguageCode = Language.LanguageNameToCode(systemLanguage);
            string languageAlias = m2hLanguageCode.ToString();
            var supportedLanguages = Language.GetLanguages();
            if (supportedLanguages.Count(supportedLanguage => supportedLanguage.Equals(languageAlias)) == 0) {
                languageAlias = Language.settings.defaultLangCode;
                if (supportedLanguages.Count(supportedLanguage => supportedLanguage.Equals(languageAlias)) == 0) {
                    languageAlias = Language.LanguageNameToCode(DEFAULT_LANGUAGE).ToString();
                    if (supportedLanguages.Count(supportedLanguage => supportedLanguage.Equals(languageAlias)) == 0) {
                        languageAlias = supportedLanguages[0];
                        if (supportedLanguages.Count(supportedLanguage => supportedLanguage.Equals(languageAlias)) == 0) {
                            return false;
                        }
                    }
                }
            }
            return Language.SwitchLanguage(languageAlias);
        }

        public override string GetText(string session, string key) {
            // Language.Get takes the key first and the session second, the reverse of this
            // method's parameter order.
            return Language.Get(key, session);
        }

        public override bool ContainsSession(string session) {
            return Language.HasSheet(session);
        }

        public override bool ContainsKey(string session, string key) {
            return Language.Has(key, session);
        }
        #endregion 

        #endregion

    }
}
