/*
 * Lists the currency types set in the inspector. The property returns the serialized array itself,
 * so changing its elements changes this asset's data.
 */
using peldador.NewToyWars.Finance;
using UnityEngine;
using FullInspector;

namespace peldador.NewToyWars.Serializables
{
    public class Currencies : BaseScriptableObject
    {
        [SerializeField]
        private BaseCurrencyType[] _availableCurrencies;

        //==================PROPRIEDADES
        [HideInInspector]
        public BaseCurrencyType[] AvailableCurrencies
        {
            get { return _availableCurrencies; }
        }

    }
}
