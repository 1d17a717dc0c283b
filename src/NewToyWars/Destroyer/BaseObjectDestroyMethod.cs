/*
 * Base for components that remove a game object in their own way. Destroy runs the subclass's
 * CustomizedDestroy first and then raises OnDestroy with this component, so listeners are told
 * after the removal step has run.
 */
using UnityEngine;
using peldador;

namespace peldador.NewToyWars.Destroyer {
	public abstract class BaseObjectDestroyMethod : MonoBehaviour {

		public event DestroyHandler OnDestroy;

		public delegate void DestroyHandler(BaseObjectDestroyMethod destroyMethod);

		#region Methods

		public void Destroy() {
			CustomizedDestroy();

			if (OnDestroy != null) {
				OnDestroy(this);
			}
		}

		#endregion

		#region Abstract Methods

		protected abstract void CustomizedDestroy();

		#endregion

	}

}
