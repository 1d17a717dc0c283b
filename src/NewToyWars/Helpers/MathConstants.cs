using UnityEngine;

namespace peldador.NewToyWars.Helpers {
	/// <summary>
	/// Angles in radians, as float constants so they can initialize serialized fields.
	/// </summary>
	public static class MathConstants {
		public const float PI = Mathf.PI;
		public const float HalfPI = Mathf.PI / 2f;
	}
}
