/*
 * Root of the currency types. Each has a serialized alias, which the currencies database uses as
 * its dictionary key, and reports its current amount through GetValue.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    public abstract class BaseCurrencyType {

        #region Properties
		
		[SerializeField]
		private string _alias;
		
        #endregion


        #region Properties

        [HideInInspector]
		public string Alias {
			get {
				return _alias;
			}
		}

		#endregion

        #region Methods

        public abstract float GetValue();

        #endregion
    }
}
