/*
 * Pairs a condition with an amount. CurrencyGenerator walks an array of these and uses the amount
 * of the first entry whose Evaluate returns true.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    [System.Serializable]
    public struct EvaluatorAmount {
        #region Properties

        [SerializeField]
        private IEvaluator _evaluator;

        [SerializeField]
        private float _amountToGenerate;

        [HideInInspector]
        public float AmountToGenerate {
            get {
                return _amountToGenerate;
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
