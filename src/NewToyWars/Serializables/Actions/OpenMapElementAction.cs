/*
 * Makes a configured map element visible and then unlocks it through MapUnlocker. An exit to the
 * map is requested when the visibility call succeeds.
 */
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    public class OpenMapElementAction : BaseExitToMapAction
    {
        [SerializeField]
        private MapElementIdentification _mapElementToUnlock;

        public MapElementIdentification MapElementToUnlock
        {
            get
            {

                return _mapElementToUnlock;

            }
        }

        protected override bool TryRun(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {

            bool successfulRun = MapUnlocker.SetIsMapElementVisible(_mapElementToUnlock, true);

            // Unlocking happens only after SetIsMapElementVisible returns true. When it returns
            // false, the element is not unlocked and no exit is requested.
            if (successfulRun)
            {
                MapUnlocker.UnlockMapElement(_mapElementToUnlock);
                return true;
            }

            return false;

        }
    }
}
