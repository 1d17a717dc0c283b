/*
 * Base for currencies whose value can grow. Subclasses implement AddValue and raise
 * CurrencyValueChanged with the currency, its new value and the increment applied.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    public abstract class BaseAddableCurrencyType : BaseCurrencyType {

        public delegate void CurrencyManagerValueChanged(BaseAddableCurrencyType currencyType, float newValue, float increment);
        public abstract event CurrencyManagerValueChanged CurrencyValueChanged;
        public abstract void AddValue(float value);
    }
}
