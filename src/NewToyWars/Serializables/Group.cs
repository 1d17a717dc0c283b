/*
 * Serializable settings for one chapter group: how many levels it has and an optional constraint
 * level index. Chapter uses the count to build level identifications and the constraint to create
 * the group's constraint level. A null constraint means the group has none.
 */
using System;
using FullInspector;
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    [Serializable]
    public class Group
    {
        [SerializeField]
        private int _quantityOfLevels;

        [SerializeField]
        [InspectorMargin(10)]
        [InspectorHeader("Coloque abaixo o índice da primeira fase que será bloqueada")]
        private LevelConstraint? _levelIndexConstraint;

        [HideInInspector]
        public int QuantityOfLevels
        {
            get
            {
                return _quantityOfLevels;
            }
        }

        [HideInInspector]
        public LevelConstraint? LevelIndexConstraint
        {
            get
            {

                return _levelIndexConstraint;

            }
        }

    }
}
