using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Single shared instance that keeps the game's pools by alias: those of the pool database,
	/// made the first time their type is popped, and those created outside it.
	/// </summary>
	public class PoolManager
	{
		//
		// SINGLETON
		//

		public static PoolManager Instance { get; private set; }

		static PoolManager() {
			Instance = new PoolManager();
		}

		//
		// POOLS
		//

		Dictionary<string, BasePool> mPools = new Dictionary<string, BasePool>();

		/// <summary>
		/// Creates a pool outside the database, of copies of the model at this Resources path, with
		/// the path as its alias.
		/// </summary>
		public void CreatePool(string path, int quantity)
		{
			CreatePool(path, Resources.Load<GameObject>(path), quantity);
		}

		/// <summary>
		/// Creates a pool outside the database and makes its copies at once; a second pool under the
		/// same alias throws.
		/// </summary>
		public void CreatePool(string alias, GameObject model, int quantity = 1)
		{
			ObjectPool pool = new ObjectPool(model, alias, quantity);
			mPools.Add(alias, pool);
			pool.Initialize();
		}

		/// <summary>
		/// Pops from the database pool of T and returns the element's T rather than its PoolElement.
		/// </summary>
		public T PopWithoutPoolElement<T>()
		{
			PoolReference poolReference = PoolDatabase.Reference<T>();
			if (!mPools.ContainsKey(poolReference.Alias)) {
				CreatePool(poolReference.Alias, Resources.Load<GameObject>(poolReference.Path), poolReference.Quantity);
			}
			return PopWithoutPoolElementOutsideDatabase<T>(poolReference.Alias);
		}

		/// <summary>
		/// Pops from the pool created under this alias (throws if there is none) and returns the
		/// element's T rather than its PoolElement.
		/// </summary>
		public T PopWithoutPoolElementOutsideDatabase<T>(string alias)
		{
			return mPools[alias].Pop().GetComponent<T>();
		}

		/// <summary>
		/// Brings every pool back to its ready count; elements lost with a scene are replaced.
		/// </summary>
		public void RechargePools()
		{
			foreach (BasePool pool in mPools.Values) {
				pool.Recharge();
			}
		}
	}
}
