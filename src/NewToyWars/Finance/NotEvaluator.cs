/*
 * Evaluator that returns the opposite of its single child's result.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    public sealed class NotEvaluator : IEvaluator {

		#region Properties

		[SerializeField]
		private IEvaluator _evaluator;

		#endregion

		#region Methods

		public bool Evaluate() {
			return _evaluator.Evaluate() == false;
		}

		#endregion
	}
}
