namespace peldador.Ads {
	/// <summary>
	/// API for all Ad networks.
	/// </summary>
	public interface INetwork {
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		void Initialize();
	}
}
