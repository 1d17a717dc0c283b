/*
 * Pairs a condition with a set of buyable goods. ShopPackage holds an array of these alongside its
 * unconditional goods, and the goods of an entry can be chosen by whether its Evaluate returns
 * true.
 */
using UnityEngine;
using System;

namespace peldador.NewToyWars.Finance.Shopping {
    [Serializable]
    public struct EvaluatorBuyableGoodContainer {

        #region Properties

        [SerializeField]
        private IEvaluator _evaluator;

        [SerializeField]
        private BuyableGood[] _buyableGoods;

        [HideInInspector]
        public BuyableGood[] BuyableGoods {
            get {
                return _buyableGoods;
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
