/*
 * Maps each map element identification to its authored settings: a default visibility flag and a
 * level identification it may be tied to. The indexer, Contains and the key enumeration read the
 * serialized dictionary directly. GetAssociatedConstraint looks an element up and returns its
 * level identification, and GetMapElementsAssociatedWithConstraint walks every key to yield those
 * whose element holds a given one.
 */
using FullInspector;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    [Serializable]
    public class MapElement
    {
        [SerializeField]
        private bool _defaultVisibilityState;
        [SerializeField, Attributes.LevelConstraint]
        private LevelIdentification _associatedConstraint;

        [HideInInspector]
        public bool DefaultVisibilityState
        {
            get { return _defaultVisibilityState; }
        }

        [HideInInspector]
        public LevelIdentification AssociatedConstraint
        {
            get { return _associatedConstraint; }
        }
    }

    public class MapElements : BaseScriptableObject
    {
        [SerializeField]
        private Dictionary<MapElementIdentification, MapElement> _mapElements = new Dictionary<MapElementIdentification, MapElement>();

        public MapElement this[MapElementIdentification identification]
        {
            // Throws KeyNotFoundException for an identification not in the dictionary; call
            // Contains first when unsure.
            get { return _mapElements[identification]; }
        }

        public bool Contains(MapElementIdentification identification)
        {
            return _mapElements.ContainsKey(identification);
        }

        public IEnumerable<MapElementIdentification> GetAllIdentifications()
        {
            return _mapElements.Keys;
        }

        public LevelIdentification GetAssociatedConstraint(MapElementIdentification mapElementIdentification)
        {
            // Goes through the indexer, so an unknown identification throws here rather than
            // giving null.
            MapElement element = this[mapElementIdentification];
            if (element.AssociatedConstraint != null)
            {
                return element.AssociatedConstraint;
            }

            return null;
        }

        public IEnumerable<MapElementIdentification> GetMapElementsAssociatedWithConstraint(LevelIdentification constraint)
        {
            foreach (var identification in GetAllIdentifications())
            {
                MapElement mapElement = this._mapElements[identification];
                // Matching follows the == operator that LevelIdentification resolves to; results
                // are yielded lazily, one per step of the caller's enumeration.
                if (mapElement.AssociatedConstraint == constraint)
                {
                    yield return identification;
                }
            }
        }
    }
}
