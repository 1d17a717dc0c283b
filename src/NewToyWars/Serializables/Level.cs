/*
 * Holds one level's authored data as a scriptable asset: a queue of ammunition plus two action
 * arrays, one run when the level starts and one when it completes. The arrays are set in the
 * inspector and exposed only through getter-only properties, which hand back the stored arrays
 * themselves rather than copies.
 */
using FullInspector;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Serializables.Actions;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    public class Level : BaseScriptableObject
    {
        [SerializeField]
        private Ammunition[] _ammunitionsQueue;
        [SerializeField]
        private ILevelStartedAction[] _onLevelStartedActions;
        [SerializeField]
        private ILevelCompletedAction[] _onLevelCompletedActions;

        [HideInInspector]
        public ILevelStartedAction[] OnLevelStartedActions
        {
            get
            {
                return this._onLevelStartedActions;
            }
        }

        [HideInInspector]
        public ILevelCompletedAction[] OnLevelCompletedActions
        {
            get
            {
                return this._onLevelCompletedActions;
            }
        }

        [HideInInspector]
        public Ammunition[] AmmunitionsQueue
        {
            get
            {
                return this._ammunitionsQueue;
            }
        }
    }
}
