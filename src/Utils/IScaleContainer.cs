using UnityEngine;

namespace peldador.Utils {
	/// <summary>
	/// Represents an object that has a scale.
	/// </summary>
	public interface IScaleContainer {
		/// <summary>
		/// A Vector3 scale, with one value per axis.
		/// </summary>
		Vector3 Scale { get; set; }
	}
}
