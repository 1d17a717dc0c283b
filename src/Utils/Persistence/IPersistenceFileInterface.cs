/*
 * Key-value persistence store for float, int and string values. Getters take a default value,
 * setters write by key, and keys can be checked or deleted singly or all at once. Save is a
 * separate call.
 */
namespace peldador.Utils.Persistence {
	/// <summary>
	/// Defines the interface to a persistence file.
	/// </summary>
	public interface IPersistenceFileInterface {
		bool HasKey(string key);
		float GetFloat(string key, float defaultValue);
		int GetInt32(string key, int defaultValue);
		string GetString(string key, string defaultValue);

		void SetFloat(string key, float value);
		void SetInt32(string key, int value);
		void SetString(string key, string value);

		void DeleteAll();
		void DeleteKey(string key);

		void Save();
	}
}
