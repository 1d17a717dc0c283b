/*
 * Serializable value pairing a name with an integer index, both set in the inspector and read
 * through getter-only properties; as a struct it is copied on every assignment.
 */
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels.Identification;
using System;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    [Serializable]
    public struct LevelConstraint
    {
        [SerializeField]
        private string _name;

        [SerializeField]
        private int _index;

        [HideInInspector]
        public string Name { get { return _name; } }
        [HideInInspector]
        public int Index { get { return _index; } }
    }
}
