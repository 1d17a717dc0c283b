using UnityEngine;

namespace peldador.Utils {
	/// <summary>
	/// Base of the menus an IMenuFabric creates and destroys.
	/// </summary>
	public abstract class BaseMenuBehaviour : MonoBehaviour {
	}
}
