/*
 * Supplies float versions to the update system: the saved version through SaveManager and the
 * current one from the bundle identifier database.
 */
using peldador.NewToyWars.Databases;
using peldador.Utils.UpdateSystem;
using System;
using UnityEngine;

namespace peldador.NewToyWars.UpdateSystem
{
    public class VersionFetcher : IVersionFetcher<float>
    {
        public VersionFetcher()
        {
            // On a first run with no saved version, the current bundle version is saved, so a
            // fresh install starts with its saved and current versions equal.
            if(!SaveManager.HasVersionSetted())
            {
                SetVersion(GetUpdatedVersion());
            }
        }

        public float GetActualVersion()
        {
            return SaveManager.GetVersion();
        }

        public float GetUpdatedVersion()
        {
            return BundleIdentifierDatabase.Instance.Entries.Version;
        }

        public void SetVersion(float version)
        {
            SaveManager.SetVersion(version);
        }


    }
}
