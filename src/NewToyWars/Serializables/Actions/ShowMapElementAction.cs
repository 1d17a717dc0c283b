/*
 * Makes a configured map element visible through MapUnlocker without unlocking it. An exit to the
 * map is requested exactly when that visibility call returns true.
 */
using UnityEngine;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;

namespace peldador.NewToyWars.Serializables.Actions
{
    public class ShowMapElementAction : BaseExitToMapAction
    {
        [SerializeField]
        private MapElementIdentification _mapElementToShow;

        public MapElementIdentification MapElementToShow
        {
            get
            {
                return _mapElementToShow;
            }
        }



        protected override bool TryRun(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {
            return MapUnlocker.SetIsMapElementVisible(_mapElementToShow, true);
        }
    }
}
