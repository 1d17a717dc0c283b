using System.Linq;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.Tests
{
	/// <summary>
	/// A player's touches on the project's layouts.
	/// </summary>
	public static class Touches
	{
		public static GameObject Find(GameObject layer, string name) {
			return layer.GetComponentsInChildren<Transform>(true).First(child => child.name == name).gameObject;
		}

		/// <summary>
		/// A touch on the object, through the screen point its layer's camera shows it at.
		/// </summary>
		public static void Press(GameObject layer, GameObject target) {
			Input.mousePosition = layer.GetComponent<Camera>().WorldToScreenPoint(target.transform.position);
			Input.SetMouseButton(0, true);
			Engine.RunFrames(1, 0.02f);
			Input.SetMouseButton(0, false);
			Engine.RunFrames(1, 0.02f);
		}
	}
}
