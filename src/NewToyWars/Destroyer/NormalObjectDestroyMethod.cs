/*
 * Destroy strategy that hands the whole game object to Unity's Object.Destroy, which removes it at
 * the end of the current frame.
 */
using UnityEngine;
using peldador;

namespace peldador.NewToyWars.Destroyer {
	public class NormalObjectDestroyMethod : BaseObjectDestroyMethod {

		#region Methods

		#region Protected Methods

		protected override void CustomizedDestroy() {
			Destroy(gameObject);
		}

		#endregion

		#endregion

	}

}
