/*
 * An exit-to-map action whose TryRun tries to unlock the map elements tied to the group constraint
 * set on the field. It returns that unlock's success as its own result and ignores the current
 * level and the finish result.
 */
using peldador.MedievalToyWars.Map;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class UnlockGroupConstraintAction :
        peldador.NewToyWars.Serializables.Actions.BaseExitToMapAction
    {
        #region Inspector

        [peldador.NewToyWars.Attributes.LevelConstraint]
        [SerializeField]
        private peldador.NewToyWars.Levels.Identification.LevelIdentification
            _groupConstraint;

        #endregion

        protected override bool TryRun(
            LevelIdentification currentLevelIdentification,
            peldador.NewToyWars.LevelFinishResult levelFinishResult)
        {
            return MapUnlockerExtensions
                .TryUnlockAssociatedMapElements(_groupConstraint);
        }
    }
}
