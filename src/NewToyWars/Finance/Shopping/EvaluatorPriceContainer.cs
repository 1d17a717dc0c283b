/*
 * Pairs a condition with a set of prices. ShopPackage holds an array of these alongside its local
 * prices, and the prices of an entry can be chosen by whether its Evaluate returns true.
 */
using UnityEngine;
using System;

namespace peldador.NewToyWars.Finance.Shopping {
    [Serializable]
    public struct EvaluatorPriceContainer {

        #region Properties

        [SerializeField]
        private IEvaluator _evaluator;

        [SerializeField]
        private Price[] _prices;

        [HideInInspector]
        public Price[] Prices {
            get {
                return _prices;
            }
        }

        #endregion

        #region Methods

        public bool Evaluate() {
            return _evaluator.Evaluate();
        }

        #endregion
    }
}
