/*
 * Scriptable asset listing the chapter identifications and map element identifications to unlock,
 * both filled in the inspector and exposed through getter-only properties that return the stored
 * arrays, so changing an element changes the asset's data.
 */
using FullInspector;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    public class LevelsToStart : BaseScriptableObject
    {
        [SerializeField]
        private ChapterIdentification[] _identificationsToUnlock;

        [SerializeField]
        private MapElementIdentification[] _mapElementsToUnlock;

        [HideInInspector]
        public ChapterIdentification[] IdentificationsToUnlock
        {
            get { return _identificationsToUnlock; }
        }

        [HideInInspector]
        public MapElementIdentification[] MapElementsToUnlock
        {
            get { return _mapElementsToUnlock; }
        }
    }
}
