/*
 * Supplies the base pool with the GameObject given at construction, which the pool clones for each
 * new element.
 */
using UnityEngine;

namespace peldador.Utils
{
	public class ObjectPool : BasePool
	{
		public ObjectPool(GameObject model, string poolName, int initialSize) : base(poolName, initialSize)
		{
			mModel = model;
		}

		private GameObject mModel;

		protected override UnityEngine.Object GetModelObject()
		{
			return mModel;
		}
	}
}
