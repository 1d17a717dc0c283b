/*
 * Stores every value as an encrypted string made of a salt followed by the value's text. On read
 * it checks that the decrypted text starts with the salt and returns the remainder. Ints and
 * floats are written through ToString and parsed back. Missing, undecryptable or unsalted data all
 * fall back to the default.
 */
using System;
using UnityEngine;
using peldador.Utils.Security;

namespace peldador.Utils.Persistence
{
	public class SafePersistenceManager : PersistenceManager
	{
		private string mSalt;
		private ICryptoProcessor mCryptoProcessor;

		public SafePersistenceManager(IPersistenceFileInterface persistenceFileInterface, ICryptoProcessor cryptoProcessor, string salt) : base(persistenceFileInterface)
		{
			mSalt = salt;
			mCryptoProcessor = cryptoProcessor;
		}

		//
		// GET
		//

		public override string GetString(string key, string defaultValue)
		{
			return GetStringValue(key, defaultValue);
		}
		
		public override int GetInt32(string key, int defaultValue)
		{
			int value = defaultValue;
			// The stored text is parsed as an int; a parse failure returns the default.
			if (int.TryParse(GetStringValue(key, defaultValue), out value)) {
				return value;
			}
			return defaultValue;
		}
		
		public override float GetFloat(string key, float defaultValue)
		{
			float value = defaultValue;
			if (float.TryParse(GetStringValue(key, defaultValue), out value)) {
				return value;
			}
			return defaultValue;
		}

		//
		// SET
		//

		public override void SetString(string key, string value)
		{
			SetStringValue(key, value);
		}
		
		public override void SetInt32(string key, int value)
		{
			SetStringValue(key, value);
		}

		public override void SetFloat(string key, float value)
		{
			SetStringValue(key, value);
		}

		//
		// STRINGS
		//

		private string GetStringValue(string key, object defaultValue)
		{
			string defaultValueString = defaultValue != null ? defaultValue.ToString() : null;
			// The default is encrypted as well, so for an absent key storage returns it and the
			// decrypt and salt check below give back the default's text unchanged.
			string defaultValueStringEncrypted = defaultValueString != null ? EncryptValue(defaultValueString) : null;
			string stringValue = base.GetString(key, defaultValueStringEncrypted);
			// A null read falls back to the default's text.
			if (stringValue == null) {
				return defaultValueString;
			}

			try {
				string stringValueDecrypted = mCryptoProcessor.Decrypt(stringValue);
				// Example: with salt "ab" and decrypted text "ab42", the check passes and "42" is
				// returned. Text that does not start with the salt gives the default instead.
				if (stringValueDecrypted.IndexOf(mSalt) == 0) {
					return stringValueDecrypted.Substring(mSalt.Length);
				} else {
					return defaultValueString;
				}
			} catch (UnableToDecryptException) {
				// return default value at decrypt failure
				return defaultValueString;
			}
		}

		private void SetStringValue(string key, object value)
		{
			// Numbers are stored as their ToString text, so reads must parse the same format back.
			string valueString = EncryptValue(value.ToString());
			base.SetString(key, valueString);
		}

		private string EncryptValue(string value)
		{
			// The salt is prepended before encryption so reads can tell valid data from foreign
			// text.
			return mCryptoProcessor.Encrypt(mSalt + value);
		}
	}
}
