/*
 * Wraps a parsed JSON node as a settings tree and converts values through the node's As* and Value
 * accessors. Child wrappers are created lazily and cached: keyed children on their first lookup,
 * and array elements all at once on the first enumeration. Repeated access therefore returns the
 * same wrapper objects.
 */
using System.Collections;
using System.Collections.Generic;
using peldador.Utils.JSON;

namespace peldador.Cloud
{
	public class JSONSettingsObject : IEnumerable, ISettingsObject, IEnumerable<ISettingsObject>
	{
		private JSONNode mJsonNode;
		private Dictionary<string, ISettingsObject> mCachedKeyedChildrenSettingsObject = new Dictionary<string, ISettingsObject>();
		private ISettingsObject[] mCachedChildrenSettingsObject;
		
		public JSONSettingsObject (JSONNode jsonNode)
		{
			mJsonNode = jsonNode;
		}
		
		#region IEnumerable implementation
		IEnumerator IEnumerable.GetEnumerator ()
		{
			return this.GetEnumerator();
		}
		#endregion
		
		#region ISettingsObject implementation
		public int GetAsInt ()
		{
			return mJsonNode.AsInt;
		}
		
		public string GetAsString ()
		{
			return mJsonNode.Value;
		}
		
		public float GetAsFloat ()
		{
			return mJsonNode.AsFloat;
		}
		
		public double GetAsDouble ()
		{
			return mJsonNode.AsDouble;
		}
		
		public bool GetAsBool ()
		{
			return mJsonNode.AsBool;
		}
		
		public ISettingsObject this[string key]
		{
			get 
			{
				// The first lookup of a key wraps whatever the node returns for it; later lookups
				// reuse that wrapper.
				if(!mCachedKeyedChildrenSettingsObject.ContainsKey(key))
				{
					mCachedKeyedChildrenSettingsObject.Add(key, new JSONSettingsObject(mJsonNode[key]));	
				}
				
				return mCachedKeyedChildrenSettingsObject[key];
			}
		}
		#endregion
		#region IEnumerable<ISettingsObject> implementation
		public IEnumerator<ISettingsObject> GetEnumerator ()
		{
			// The array is read only on the first enumeration, and its count then fixes the cached
			// length.
			if (mCachedChildrenSettingsObject == null)
			{
				JSONArray array = mJsonNode.AsArray;
				mCachedChildrenSettingsObject = new ISettingsObject[array.Count];
			
				for (int idx =0 ; idx < array.Count; idx++)
				{
					mCachedChildrenSettingsObject[idx] = new JSONSettingsObject(array[idx]);
				}
			}
			
			foreach(ISettingsObject settingsObject in this.mCachedChildrenSettingsObject)
			{
				yield return settingsObject;	
			}
		}
		#endregion
	}
}
