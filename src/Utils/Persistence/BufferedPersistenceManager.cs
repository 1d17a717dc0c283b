/*
 * Keeps every value read or written in an in-memory buffer keyed by the caller's key. Reads after
 * the first come from memory, and writes stay in memory until Save. Storage is reached only
 * through the post-processor, which turns the key into the stored key and converts values to and
 * from the file interface. Each buffered value carries a dirty flag. Save writes only dirty values
 * and clears their flags, then asks the file interface to save.
 */
using System.Linq;
using System;
using System.Collections.Generic;

namespace peldador.Utils.Persistence
{
	public class BufferedPersistenceManager : PersistenceManager
	{
		private IPersistenceManagerPostProcessor mPostProcessor;

		public BufferedPersistenceManager(IPersistenceFileInterface persistenceFileInterface, IPersistenceManagerPostProcessor postProcessor) : base(persistenceFileInterface)
		{
			mPostProcessor = postProcessor;
		}

		public BufferedPersistenceManager(IPersistenceFileInterface persistenceFileInterface) : this(persistenceFileInterface, new DefaultPersistenceManagerPostProcessor())
		{
		}

		/// <summary>
		/// Keys here are the raw caller keys; only storage access goes through ProcessKey.
		/// </summary>
		Dictionary<string, BufferizedValue> mBufferizedValues = new Dictionary<string, BufferizedValue>();

		/// <summary>
		/// A value plus a flag telling whether it differs from what storage holds.
		/// </summary>
		private class BufferizedValue
		{
			object _mValue;

			bool _mNeedsToSync;

			public BufferizedValue(object value) {
				_mValue = value;
				// Values built through this constructor were read from storage, so they start
				// clean.
				_mNeedsToSync = false;
			}

			public object Value {
				get {
					return _mValue;
				}
				set {
					// Assigning an equal value, compared with Equals on the boxed values, leaves
					// the flag unchanged, so rewriting the same number causes no write on Save.
					if (!_mValue.Equals(value)) {
						_mValue = value;
						_mNeedsToSync = true;
					}
				}
			}

			public bool NeedsToSync {
				get {
					return _mNeedsToSync;
				}
			}

			public void Sync()
			{
				_mNeedsToSync = false;
			}

			/// <summary>
			/// Used for keys first seen through a setter. They start dirty because storage does not
			/// hold them yet.
			/// </summary>
			public static BufferizedValue CreateNew(object value)
			{
				return new BufferizedValue(value){_mNeedsToSync = true};
			}
		}

		private void AddValueInBuffer(string key, object value, bool isNew)
		{
			BufferizedValue bufferizedValue;
			if (isNew) {
				bufferizedValue = BufferizedValue.CreateNew(value);
			} else {
				bufferizedValue = new BufferizedValue(value);
			}
			mBufferizedValues.Add(key, bufferizedValue);
		}

		private T GetValue<T>(string key, T defaultValue)
		{
			Type typeOfValue = typeof(T);
			if (mBufferizedValues.ContainsKey(key)) {
				// The buffered value must have exactly type T. Example: after SetInt32("lives",
				// 3), GetFloat("lives", 1f) returns 1f rather than 3, because a boxed int is not a
				// float.
				if (mBufferizedValues[key].Value.GetType().Equals(typeOfValue)) {
					return (T)mBufferizedValues[key].Value;
				} else {
					return defaultValue;
				}
			}

			// A buffer miss goes to storage through the post-processor. Whatever comes back,
			// including the default when the key is absent, is buffered as clean.
			string processedKey = mPostProcessor.ProcessKey(key);
			T value = (T)mPostProcessor.ProcessFromInterface(processedKey, defaultValue, typeOfValue, PersistenceFileInterface);

			// A null result is returned without being buffered, so the next read queries storage
			// again.
			if (value != null) {
				AddValueInBuffer(key, value, false);
			}

			return value;
		}

		/// <summary>
		/// Writes touch only the buffer; nothing reaches storage until Save.
		/// </summary>
		private void SetValue<T>(string key, T value)
		{
			if (mBufferizedValues.ContainsKey(key)) {
				mBufferizedValues[key].Value = value;
			} else {
				AddValueInBuffer(key, value, true);
			}
		}

		public override float GetFloat(string key, float defaultValue)
		{
			return GetValue(key, defaultValue);
		}

		public override int GetInt32(string key, int defaultValue)
		{
			return GetValue(key, defaultValue);
		}

		public override string GetString(string key, string defaultValue)
		{
			return GetValue(key, defaultValue);
		}

		public override void SetFloat(string key, float value)
		{
			SetValue(key, value);
		}

		public override void SetInt32(string key, int value)
		{
			SetValue(key, value);
		}

		public override void SetString(string key, string value)
		{
			SetValue(key, value);
		}

		/// <summary>
		/// Removes the key from storage under its processed name and from the buffer under its raw
		/// name.
		/// </summary>
		public override void DeleteKey(string key)
		{
			string processedKey = mPostProcessor.ProcessKey(key);
			base.DeleteKey(processedKey);
			mBufferizedValues.Remove(key);
		}

		/// <summary>
		/// Unsaved buffered changes are discarded before storage is cleared.
		/// </summary>
		public override void DeleteAll()
		{
			// Keys are copied to an array first, because removing entries while enumerating the
			// dictionary's own key collection would throw.
			string[] keys = mBufferizedValues.Keys.ToArray();
			foreach(string key in keys) {
				mBufferizedValues.Remove(key);
			}
			base.DeleteAll();
		}

		/// <summary>
		/// A key that exists only in the buffer already counts as present, even before Save.
		/// </summary>
		public override bool HasKey(string key)
		{
			if (mBufferizedValues.ContainsKey(key)) {
				return true;
			}
			string processedKey = mPostProcessor.ProcessKey(key);
			return base.HasKey(processedKey);
		}

		private void SaveValue(string key, BufferizedValue bufferizedValue)
		{
			if (bufferizedValue.NeedsToSync) {
				string processedKey = mPostProcessor.ProcessKey(key);
				// The type passed to storage is the runtime type of the value, which matches the
				// setter that buffered it.
				mPostProcessor.SaveToInterface(processedKey, bufferizedValue.Value, bufferizedValue.Value.GetType(), PersistenceFileInterface);
				bufferizedValue.Sync();
			}
		}

		public override void Save()
		{
			// Enumerating Keys is allowed here because SaveValue changes only the buffered
			// objects, not the dictionary.
			foreach(string key in mBufferizedValues.Keys)
			{
				BufferizedValue bufferizedValue = mBufferizedValues[key];
				SaveValue(key, bufferizedValue);
			}
			base.Save();
		}
	}
}
