/*
 * An in-code settings tree implementing ISettingsObject. Each node has a keyed map of children, an
 * ordered list of items and scalar slots, and each scalar constructor fills just one slot. Getters
 * for the other types return defaults, so a node built from 5 returns 0 from GetAsFloat and null
 * from GetAsString. The Add overloads plus IEnumerable allow trees to be written as nested
 * collection initializers.
 */
using System.Collections;
using System.Collections.Generic;

namespace peldador.Cloud
{
	public class HardcodedSettingsObject : IEnumerable, ISettingsObject, IEnumerable<ISettingsObject>
	{
		private Dictionary<string, ISettingsObject> mChildrenKeys = new Dictionary<string, ISettingsObject>();
		private List<ISettingsObject> mArrayItems = new List<ISettingsObject>();
		
		private int mIntValue;
		private string mStringValue;
		private float mFloatValue;
		private double mDoubleValue;
		private bool mBoolValue;
		
		public HardcodedSettingsObject(IDictionary<string, ISettingsObject> items)
		{			
			// The entries are copied, so later changes to the passed dictionary do not affect this
			// node.
			foreach(var key in items.Keys)
			{
				mChildrenKeys.Add(key, items[key]);
			}
		}
		
		public HardcodedSettingsObject(params ISettingsObject[] items)
		{			
			mArrayItems.AddRange(items);
		}
		
		public HardcodedSettingsObject(int intValue)
		{
			mIntValue = intValue;
		}
		
		public HardcodedSettingsObject(string stringValue)
		{
			mStringValue = stringValue;
		}
		
		public HardcodedSettingsObject(float floatValue)
		{
			mFloatValue = floatValue;
		}
		
		public HardcodedSettingsObject (double doubleValue)
		{
			mDoubleValue = doubleValue;
		}
		
		public HardcodedSettingsObject (bool boolValue)
		{
			mBoolValue = boolValue;
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		
		public void Add(string key, HardcodedSettingsObject settingsObject)
		{
			// Dictionary.Add throws ArgumentException if the key is already present.
			mChildrenKeys.Add(key, settingsObject);
		}
		
		public void Add(HardcodedSettingsObject settingsObject)
		{
			mArrayItems.Add(settingsObject);
		}
		
		#region ISettingsObject methods
		
		public int GetAsInt ()
		{
			return mIntValue;
		}
		
		public string GetAsString ()
		{
			return mStringValue;
		}
		
		public float GetAsFloat ()
		{
			return mFloatValue;
		}
		
		public double GetAsDouble ()
		{
			return mDoubleValue;
		}
		
		public bool GetAsBool ()
		{
			return mBoolValue;
		}
		
		public ISettingsObject this[string key]
		{
			get 
			{		
				// A missing key throws KeyNotFoundException; there is no fallback node.
				return mChildrenKeys[key];
			}
		}
		
		#endregion
		
		#region IEnumerable<ISettingsObject> implementation
		
		public IEnumerator<ISettingsObject> GetEnumerator ()
		{
			// Only list items are enumerated, not keyed children, so the sequence is empty for map
			// and scalar nodes.
			return mArrayItems.GetEnumerator();
		}
		
		#endregion
	}
}
