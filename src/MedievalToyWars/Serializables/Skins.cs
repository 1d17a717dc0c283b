/*
 * A generic alias-to-skin dictionary, serialized on a scriptable object and read through the alias
 * list, an indexer and Contains.
 */
using System.Collections.Generic;
using FullInspector;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables
{
    public abstract class Skins<TSkin> : BaseScriptableObject
    {
        [SerializeField]
        private Dictionary<string, TSkin> _skins = new Dictionary<string, TSkin>();

        protected Skins()
        {
        }

        public IEnumerable<string> GetAliases()
        {
            return _skins.Keys;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an unknown alias, so call
        /// Contains first when an alias may be missing.
        /// </summary>
        public TSkin this[string alias]
        {
            get { return _skins[alias]; }
        }

        public bool Contains(string alias)
        {
            return _skins.ContainsKey(alias);
        }
    }
}
