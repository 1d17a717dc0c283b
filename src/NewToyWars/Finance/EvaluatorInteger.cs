/*
 * Pairs a condition with an integer. CurrencyGenerator uses the value of the first entry whose
 * condition holds as its minutes to generate.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    [System.Serializable]
    public struct EvaluatorInteger {
        #region Properties

        [SerializeField]
        private IEvaluator _evaluator;

        [SerializeField]
        private int _value;

        [HideInInspector]
        public int Value {
            get {
                return _value;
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
