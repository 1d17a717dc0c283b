/*
 * Evaluator that is true as soon as one child is true, skipping the rest. An empty array yields
 * false.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    public sealed class OrEvaluator : IEvaluator {

        #region Properties

        [SerializeField]
        private IEvaluator[] _evaluators;

        #endregion

        #region Methods

        public bool Evaluate() {
            foreach (IEvaluator iLoopEvaluator in _evaluators) {
                if (iLoopEvaluator.Evaluate() == true) {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
