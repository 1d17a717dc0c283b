/*
 * Adds RemoveValue to addable currencies, for types whose value can also go down.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    public abstract class BaseRemovableCurrencyType : BaseAddableCurrencyType {

        public abstract void RemoveValue(float value);
    }
}
