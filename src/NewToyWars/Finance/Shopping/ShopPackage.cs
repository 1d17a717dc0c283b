/*
 * Serializable shop offer holding conditional price sets, local prices, conditional goods and
 * unconditional goods. It exposes them as arrays for other code to choose from and decides only
 * its own availability.
 */
using FullInspector;
using peldador.NewToyWars.Attributes;
using peldador.Utils;
using System;
using UnityEngine;

namespace peldador.NewToyWars.Finance.Shopping {
    [Serializable]
    public class ShopPackage {

        [SerializeField]
        private IEvaluator _evaluatorAvailability;

        [SerializeField]
        private EvaluatorPriceContainer[] _evaluatorPrices;

        [SerializeField]
        private Price[] _localPrices;

        [SerializeField, InspectorDivider]
        private EvaluatorBuyableGoodContainer[] _evaluatorBuyableGoods;

        [SerializeField]
        private BuyableGood[] _buyableGoods;

        [HideInInspector]
        public EvaluatorPriceContainer[] EvaluatorPrices {
            get {
                return _evaluatorPrices;
            }
        }

        [HideInInspector]
        public Price[] LocalPrices {
            get {
                return _localPrices;
            }
        }

        [HideInInspector]
        public EvaluatorBuyableGoodContainer[] EvaluatorBuyableGoods {
            get {
                return _evaluatorBuyableGoods;
            }
        }

        [HideInInspector]
        public BuyableGood[] BuyableGoods {
            get {
                return _buyableGoods;
            }
        }

        /// <summary>
        /// With no availability evaluator the package is always available; otherwise the evaluator
        /// decides. A NotEvaluator over some condition, for example, hides the package while that
        /// condition holds.
        /// </summary>
        public bool IsAvailableToSell() {
            return _evaluatorAvailability == null || _evaluatorAvailability.Evaluate();
        }
	}
}
