/*
 * An amount of a currency named by alias. A null or empty alias falls back to the static
 * DefaultCurrencyAlias, which all prices share and read at access time. Changing it therefore
 * changes the currency of every price left blank.
 */
using peldador.NewToyWars.Attributes;
using UnityEngine;

namespace peldador.NewToyWars.Finance.Shopping {
    [System.Serializable]
    public struct Price {

        #region Properties

        public static string DefaultCurrencyAlias { get; set; }

        [SerializeField, CurrencyList]
        private string _currencyAlias;

        [HideInInspector]
        public string CurrencyAlias {
            get {
                if (string.IsNullOrEmpty(_currencyAlias)) {
                    return DefaultCurrencyAlias;
                }

                return _currencyAlias;
            }
        }

		[SerializeField]
		private float _amount;

		[HideInInspector]
		public float Amount {
			get {
				return _amount;
			}
		}

		#endregion
	}
}
