/*
 * Runs a level-completed action and records whether it asked to return to the map. Run stores the
 * subclass's TryRun result, and NeedsToExit then exposes it.
 */
using UnityEngine;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Serializables.Actions
{
    public abstract class BaseExitToMapAction : ILevelCompletedAction
    {
        private bool _mNeedsToExit;



        [HideInInspector]
        public bool NeedsToExit
        {
            get { return _mNeedsToExit; }
        }

        protected abstract bool TryRun(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult);

        public void Run(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {

            // Overwritten on every Run. Before the first Run, NeedsToExit is false.
            _mNeedsToExit = TryRun(currentLevelIdentification, levelFinishResult);

        }

    }
}
