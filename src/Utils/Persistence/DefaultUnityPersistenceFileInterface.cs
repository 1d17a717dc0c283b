/*
 * Maps each storage operation one to one onto Unity's PlayerPrefs, with Int32 values going through
 * GetInt and SetInt.
 */
using UnityEngine;

namespace peldador.Utils.Persistence
{
	public class DefaultUnityPersistenceFileInterface : IPersistenceFileInterface
	{
		public bool HasKey(string key) {
			return PlayerPrefs.HasKey(key);
		}
	
		public float GetFloat(string key, float defaultValue) {
			return PlayerPrefs.GetFloat(key, defaultValue);
		}
	
		public int GetInt32(string key, int defaultValue) {
			return PlayerPrefs.GetInt(key, defaultValue);
		}
	
		public string GetString(string key, string defaultValue) {
			return PlayerPrefs.GetString(key, defaultValue);
		}
	
		public void SetFloat(string key, float value) {
			PlayerPrefs.SetFloat(key, value);
		}
	
		public void SetInt32(string key, int value) {
			PlayerPrefs.SetInt(key, value);
		}
	
		public void SetString(string key, string value) {
			PlayerPrefs.SetString(key, value);
		}

		public void DeleteAll() {
			PlayerPrefs.DeleteAll();
		}

		public void DeleteKey(string key) {
			PlayerPrefs.DeleteKey(key);
		}

		/// <summary>
		/// Asks PlayerPrefs to write its pending changes to disk.
		/// </summary>
		public void Save() {
			PlayerPrefs.Save();
		}
	}
}
