namespace peldador.Utils.UpdateSystem {
	/// <summary>
	/// Runs this object once per call.
	/// </summary>
	public interface IUpdate {
		/// <summary>
		/// Runs this object.
		/// </summary>
		void Run();
	}
}
