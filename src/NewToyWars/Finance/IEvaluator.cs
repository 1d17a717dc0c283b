namespace peldador.NewToyWars.Finance {
	/// <summary>
	/// Represents an evaluator that yields a boolean value.
	/// </summary>
	public interface IEvaluator {
		/// <summary>
		/// Returns the result of the check this evaluator represents.
		/// </summary>
		bool Evaluate();
	}
}
