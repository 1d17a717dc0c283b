namespace peldador.Utils {
	/// <summary>
	/// All the possible external linking types between two objects relative to their y coordinate.
	/// </summary>
	public enum ExternalYAnchor {
		Free,
		/// <summary>
		/// Sticks the bottom side of the object to the top side of the target.
		/// </summary>
		Bottom,
		/// <summary>
		/// Sticks the top side of the object to the bottom side of the target.
		/// </summary>
		Top
	}
}
