using System;

namespace peldador.Utils.Security {
	/// <summary>
	/// Thrown by ICryptoProcessor.Decrypt when a value cannot be decrypted; readers then fall back
	/// to the default value.
	/// </summary>
	public class UnableToDecryptException : Exception {
	}
}
