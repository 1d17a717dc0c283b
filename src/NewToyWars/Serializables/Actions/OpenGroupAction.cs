/*
 * Asks MapUnlocker to show a configured group's levels and unlock the first one possible. An exit
 * to the map is requested when the returned array is non-empty.
 */
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    public class OpenGroupAction : BaseExitToMapAction
    {
        [SerializeField]
        private GroupIdentification _group;

        protected override bool TryRun(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {
            bool success = MapUnlocker.ShowLevelsAndTryUnlockFirstPossible(_group).Length > 0;

            return success;

        }
    }
}
