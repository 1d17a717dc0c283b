/*
 * Passes keys through unchanged and maps float, int and string values straight onto the matching
 * file-interface getters and setters. The call is chosen from the requested type.
 */
using System;

namespace peldador.Utils.Persistence
{
	public class DefaultPersistenceManagerPostProcessor : IPersistenceManagerPostProcessor
	{
		public object ProcessFromInterface(string key, object defaultValue, Type typeOfValue, IPersistenceFileInterface persistenceFileInterface)
		{
			// Any other type returns null without reading storage, and SaveToInterface likewise
			// writes nothing for such types.
			object value = null;
			if (typeOfValue.Equals(typeof(float))) {
				// The default must be boxed as exactly this type, or the unboxing cast throws
				// InvalidCastException.
				value = persistenceFileInterface.GetFloat(key, (float) defaultValue);
			} else if (typeOfValue.Equals(typeof(int))) {
				value = persistenceFileInterface.GetInt32(key, (int) defaultValue);
			} else if (typeOfValue.Equals(typeof(string))) {
				value = persistenceFileInterface.GetString(key, (string) defaultValue);
			}
			return value;
		}
		
		public void SaveToInterface(string key, object value, Type typeOfValue, IPersistenceFileInterface persistenceFileInterface)
		{
			if (typeOfValue.Equals(typeof(float))) {
				persistenceFileInterface.SetFloat(key, (float) value);
			} else if (typeOfValue.Equals(typeof(int))) {
				persistenceFileInterface.SetInt32(key, (int) value);
			} else if (typeOfValue.Equals(typeof(string))) {
				persistenceFileInterface.SetString(key, (string) value);
			}
		}
		
		public string ProcessKey(string key)
		{
			return key;
		}
	}
}
