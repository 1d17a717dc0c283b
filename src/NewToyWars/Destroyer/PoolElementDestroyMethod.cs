/*
 * Destroy strategy for pooled objects: instead of destroying anything, it tells the required
 * PoolElement on the same object that its action has finished.
 */
using UnityEngine;
using peldador;
using peldador.Utils;

namespace peldador.NewToyWars.Destroyer {
	[RequireComponent(typeof(PoolElement))]
	public class PoolElementDestroyMethod : BaseObjectDestroyMethod {

		#region Methods

		#region Protected Methods

		protected override void CustomizedDestroy() {
			var poolElement = GetComponent<PoolElement>();

			poolElement.OnPoolElementActionFinished();
		}

		#endregion

		#endregion

	}

}
