/*
 * Finds pool references in the shared database asset by alias, using a type's short name for
 * Reference<T>, and builds the asset's path under Resources.
 */
using System.Linq;
namespace peldador.Utils
{
	public static class PoolDatabase
	{
		public static string GetPathForDatabase()
		{
			return PathHelper.CompletePathToAsset(typeof(PoolDatabaseScriptableObject).Name, "asset", "Resources");
		}

		public static PoolReference Reference<T>() {
			return ReferenceForAlias(typeof(T).Name);
		}

		public static PoolReference ReferenceForAlias(string alias) {
			// First throws InvalidOperationException when no reference has this alias.
			return PoolDatabaseScriptableObject.Instance.PoolElementsReferences.First(poolReference => poolReference.Alias.Equals(alias));
		}
	}
}
