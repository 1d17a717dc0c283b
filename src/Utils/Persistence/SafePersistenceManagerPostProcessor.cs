/*
 * Stores float, int and string values as encrypted text through the file interface's string calls,
 * and on read decrypts and parses them back into the requested type. Keys are encrypted as well
 * when scrambling is on. It plugs into BufferedPersistenceManager, which calls ProcessKey before
 * each storage access and passes the runtime type of each value.
 */
using System;

namespace peldador.Utils.Persistence
{
	public class SafePersistenceManagerPostProcessor : IPersistenceManagerPostProcessor
	{
		private peldador.Utils.Security.ICryptoProcessor mCryptoProcessor;
		private bool mScrambleKeys;
		
		public SafePersistenceManagerPostProcessor(peldador.Utils.Security.ICryptoProcessor cryptoProcessor, bool scrambleKeys = false)
		{
			mCryptoProcessor = cryptoProcessor;
			mScrambleKeys = scrambleKeys;
		}
		
		public object ProcessFromInterface(string key, object defaultValue, Type typeOfValue, IPersistenceFileInterface persistenceFileInterface)
		{
			// For an absent key, storage returns the encrypted default, which decrypts back to the
			// default's text, so the parse below yields the default.
			string stringValue = GetStringValue(key, defaultValue, persistenceFileInterface);
			object value = defaultValue;
			if (typeOfValue.Equals(typeof(float))) {
				float floatValue;
				// A failed parse keeps the default, and any unsupported type also returns the
				// default untouched.
				if (float.TryParse(stringValue, out floatValue)) {
					value = floatValue;
				}
			} else if (typeOfValue.Equals(typeof(int))) {
				int intValue;
				if (int.TryParse(stringValue, out intValue)) {
					value = intValue;
				}
			} else if (typeOfValue.Equals(typeof(string))) {
				value = stringValue;
			}
			return value;
		}
		
		public void SaveToInterface(string key, object value, Type typeOfValue, IPersistenceFileInterface persistenceFileInterface)
		{
			// Values of any other type are not stored.
			if (typeOfValue.Equals(typeof(float)) || typeOfValue.Equals(typeof(int)) || typeOfValue.Equals(typeof(string))) {
				SetStringValue(key, value, persistenceFileInterface);
			}
		}

		private string GetStringValue(string key, object defaultValue, IPersistenceFileInterface persistenceFileInterface)
		{
			string defaultValueString = defaultValue.ToString();
			string defaultValueStringEncrypted = EncryptValue(defaultValueString);
			string stringValue = persistenceFileInterface.GetString(key, defaultValueStringEncrypted);
			// Only a decryption exception falls back to the default. Any text that decrypts is
			// returned with no further check on its content.
			try {
				string stringValueDecrypted = DecryptValue(stringValue);
				return stringValueDecrypted;
			} catch (peldador.Utils.Security.UnableToDecryptException) {
				// return default value at decrypt failure
				return defaultValueString;
			}
		}
		
		private void SetStringValue(string key, object value, IPersistenceFileInterface persistenceFileInterface)
		{
			string valueString = EncryptValue(value.ToString());
			persistenceFileInterface.SetString(key, valueString);
		}

		//
		// CRYPTO
		//
		
		private string EncryptValue(string value)
		{
			return mCryptoProcessor.Encrypt(value);
		}

		private string DecryptValue(string value)
		{
			return mCryptoProcessor.Decrypt(value);
		}

		public string ProcessKey(string key)
		{
			// When scrambling, the stored key is the encrypted key, so a raw key must encrypt to
			// the same text every time for its value to be found again.
			if (mScrambleKeys) {
				key = EncryptValue(key);
			}
			return key;
		}
	}
}
