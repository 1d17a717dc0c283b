using System;

namespace peldador.Utils.Persistence {
	/// <summary>
	/// Handles a value after it has been processed from persistence file or before it is saved to a persistence file.
	/// </summary>
	public interface IPersistenceManagerPostProcessor {
		/// <summary>
		/// ProcessFromInterface reads a value of the given type through the file interface;
		/// SaveToInterface writes one. ProcessKey can change a key before it is used.
		/// </summary>
		object ProcessFromInterface(string key, object defaultValue, Type typeOfValue,
			IPersistenceFileInterface persistenceFileInterface);

		void SaveToInterface(string key, object value, Type typeOfValue,
			IPersistenceFileInterface persistenceFileInterface);

		string ProcessKey(string key);
	}
}
