/*
 * Base for visual effects. Run moves the object to the given world position before the subclass's
 * CustomizedRun starts the effect, so the effect plays at the new spot.
 */
using UnityEngine;
using peldador;

namespace peldador.NewToyWars.Effects {
	public abstract class BaseEffect : MonoBehaviour {

		#region Methods

		public void Run(Vector3 position) {
			transform.position = position;
			
			CustomizedRun();
		}

		#endregion

		#region Abstract Methods

		protected abstract void CustomizedRun();

		#endregion

	}

}
