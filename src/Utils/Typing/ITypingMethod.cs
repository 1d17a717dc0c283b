using System;

namespace peldador.Utils.Typing {
	/// <summary>
	/// Defines a typing method.
	/// </summary>
	public interface ITypingMethod {
		/// <summary>
		/// Type writes one character, and TypeAllString writes a whole string.
		/// </summary>
		void Type(char charToType);
		void TypeAllString(string stringToType);
	}
}
