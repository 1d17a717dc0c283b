/*
 * Currency whose amount is kept in SaveManager under its alias, not in the object itself. AddValue
 * and RemoveValue both go through ChangeValue, with removal passing a negated amount.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    public class MonetaryCurrencyType : BaseRemovableCurrencyType {
        #region Events

        public override event CurrencyManagerValueChanged CurrencyValueChanged;

        #endregion

        #region Methods

        public override void AddValue(float value) {
            ChangeValue(value);
        }

        public override void RemoveValue(float value) {
            ChangeValue(-value);
        }

		public override float GetValue() {
			return SaveManager.GetValueOfCurrency(Alias);
		}

		private void ChangeValue(float increment) {
			var currentValue = SaveManager.GetValueOfCurrency(Alias);
			var newValue = currentValue + increment;
			
			// A zero increment changes nothing, so nothing is written and no event is raised.
			// Adding 5 to 10 saves 15 and reports 15 and 5.
			if (newValue != currentValue) {
				SaveManager.SetValueOfCurrency(Alias, newValue);

				if (CurrencyValueChanged != null) {
					CurrencyValueChanged(this, newValue, increment);
				}
			}
        }

        #endregion
    }
}
