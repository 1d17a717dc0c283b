/*
 * Evaluator whose Evaluate always returns true without checking anything.
 */
using peldador.NewToyWars.Finance;

namespace peldador.MedievalToyWars.Finance
{
	public class WebEvaluator : IEvaluator
	{
		public WebEvaluator()
		{}

		public bool Evaluate()
		{
			return true;
		}
	}
}
