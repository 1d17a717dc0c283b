using UnityEngine;

namespace peldador.Utils {
	/// <summary>
	/// Represents an object able to contain a color.
	/// </summary>
	public interface IColorContainer {
		/// <summary>
		/// The setter is meant to change the color shown by the implementer.
		/// </summary>
		Color Color { get; set; }
	}
}
