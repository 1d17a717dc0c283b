/*
 * Gives global access to one float-versioned update system manager, created on the first read of
 * UpdateSystem with a new VersionFetcher, which itself saves the bundle version if none is stored
 * yet.
 */
using peldador.Utils.UpdateSystem;
using UnityEngine;

namespace peldador.NewToyWars.UpdateSystem
{
    public static class UpdateSystemManagerWrapper
    {
        private static UpdateSystemManager<float> _sUpdateSystemManager;
        public static UpdateSystemManager<float> UpdateSystem
        {
            get 
            {
                if(_sUpdateSystemManager == null)
                {
                    _sUpdateSystemManager = new UpdateSystemManager<float>(new VersionFetcher());
                }

                return _sUpdateSystemManager; }
        }
    }
}
