/*
 * Holds shop packages keyed by alias. GetPackage indexes the dictionary directly, so an unknown
 * alias throws KeyNotFoundException, while GetPackages enumerates the aliases so callers can look
 * each one up.
 */
using FullInspector;
using peldador.NewToyWars.Finance.Shopping;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    public class ShopItems : BaseScriptableObject
    {
        [SerializeField]
        private Dictionary<string, ShopPackage> _packages;

        public ShopPackage GetPackage(string alias)
        {
            return _packages[alias];
        }

        public IEnumerable<string> GetPackages()
        {
            return _packages.Keys;
        }
    }
}
