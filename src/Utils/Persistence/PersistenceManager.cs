/*
 * Sends each read, write, delete and save straight to the storage interface given at construction.
 * Every method is virtual, so subclasses can buffer, encrypt or rename keys and then call these
 * base versions to reach storage.
 */
using UnityEngine;

namespace peldador.Utils.Persistence
{
	public class PersistenceManager
	{
		private IPersistenceFileInterface _mPersistenceFileInterface;
		/// <summary>
		/// Exposed to subclasses so they can reach storage directly, without going through the
		/// virtual methods.
		/// </summary>
		protected IPersistenceFileInterface PersistenceFileInterface {
			get {
				return _mPersistenceFileInterface;
			}
		}

		public PersistenceManager(IPersistenceFileInterface persistenceFileInterface)
		{
			_mPersistenceFileInterface = persistenceFileInterface;
		}

		/// <summary>
		/// Subclasses that rename keys pass the already processed key to these base methods.
		/// </summary>
		public virtual bool HasKey(string key)
		{
			return PersistenceFileInterface.HasKey(key);
		}
		
		//
		// GET
		//
		
		public virtual string GetString(string key, string defaultValue)
		{
			return PersistenceFileInterface.GetString(key, defaultValue);
		}
		
		public virtual int GetInt32(string key, int defaultValue)
		{
			return PersistenceFileInterface.GetInt32(key, defaultValue);
		}
		
		public virtual float GetFloat(string key, float defaultValue)
		{
			return PersistenceFileInterface.GetFloat(key, defaultValue);
		}
		
		//
		// SET
		//
		
		public virtual void SetString(string key, string value)
		{
			PersistenceFileInterface.SetString(key, value);
		}
		
		public virtual void SetInt32(string key, int value)
		{
			PersistenceFileInterface.SetInt32(key, value);
		}
		
		public virtual void SetFloat(string key, float value)
		{
			PersistenceFileInterface.SetFloat(key, value);
		}

		//
		// DELETE
		//

		public virtual void DeleteKey(string key) {
			PersistenceFileInterface.DeleteKey(key);
		}

		public virtual void DeleteAll() {
			PersistenceFileInterface.DeleteAll();
		}

		//
		// SAVE
		//

		public virtual void Save() {
			// Writes nothing itself; how and when data reaches disk is up to the interface.
			PersistenceFileInterface.Save();
		}
	}
}
