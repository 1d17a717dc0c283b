/*
 * Evaluator that is true only when every child evaluator is true. It stops at the first false
 * child, so later children are not evaluated, and an empty array yields true.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    public sealed class AndEvaluator : IEvaluator {

        #region Properties

        [SerializeField]
        private IEvaluator[] _evaluators;

        #endregion

        #region Methods

        public bool Evaluate() {
            foreach (IEvaluator iLoopEvaluator in _evaluators) {
                if (iLoopEvaluator.Evaluate() == false) {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
