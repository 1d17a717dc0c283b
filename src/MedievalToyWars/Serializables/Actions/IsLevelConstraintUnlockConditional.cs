/*
 * Evaluates to whether the group constraint set on the field is free, as the save manager reports
 * it, and ignores the current level and finish result.
 */
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class IsLevelConstraintUnlockConditional :
        peldador.NewToyWars.Serializables.Actions.BaseConditional
    {
        #region Inspector

        [SerializeField]
        [LevelConstraint]
        private LevelIdentification _constraint;

        #endregion

        public override bool Evaluate(
            LevelIdentification currentLevelIdentification,
            peldador.NewToyWars.LevelFinishResult levelFinishResult)
        {
            // This checks only the saved free state, unlike AdvertiseChapterAction, which also
            // accepts a constraint that will be free.
            return peldador.NewToyWars.SaveManager.IsGroupConstraintFree(
                _constraint);
        }
    }
}
