/*
 * Holds the list of pool references as an asset, loaded through ResourceLoader on first access to
 * Instance and cached in a static field.
 */
using UnityEngine;

namespace peldador.Utils
{
	public class PoolDatabaseScriptableObject : ScriptableObject
	{
		private static PoolDatabaseScriptableObject _sInstance;
		public static PoolDatabaseScriptableObject Instance
		{
			get {
				// Unity's null check also treats a destroyed asset as null, so it would be loaded
				// again.
				if (_sInstance == null) {
					_sInstance = ResourceLoader.Load<PoolDatabaseScriptableObject>(string.Empty, ResourceLoader.ResourceExtension.Asset);
				}
				return _sInstance;
			}
		}

		public PoolReference[] PoolElementsReferences;
	}
}
