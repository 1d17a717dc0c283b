/*
 * Builds the default settings as a HardcodedSettingsObject constructed from an empty
 * ISettingsObject array.
 */
using peldador.Cloud;
using UnityEngine;

namespace peldador.NewToyWars {
    public static class ExternalSettings {
        #region Static Methods

        #region Public Methods

        public static HardcodedSettingsObject CreateDefault() {
            HardcodedSettingsObject settings = new HardcodedSettingsObject(
                new ISettingsObject[0]
            );

            return settings;
        }

        #endregion

        #endregion
    }
}
