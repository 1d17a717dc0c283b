namespace peldador.Utils.Security {
	/// <summary>
	/// Defines the interface of a cryptographic processor.
	/// </summary>
	public interface ICryptoProcessor {
		/// <summary>
		/// Decrypt and Encrypt are meant to undo each other.
		/// </summary>
		string Decrypt(string value);
		string Encrypt(string value);
	}
}
