using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements {
	/// <summary>
	/// Barrera que protege al cañón.
	/// </summary>
	[ExecuteInEditMode]
	[RequireComponent(typeof(BoxCollider))]
	public class Barrier : MonoBehaviour {
		private BoxCollider mBoxCollider;

		/// <summary>
		/// Runs in edit mode too because of ExecuteInEditMode.
		/// </summary>
		private void Awake() {
			mBoxCollider = GetComponent<BoxCollider> ();
		}
	}
}
