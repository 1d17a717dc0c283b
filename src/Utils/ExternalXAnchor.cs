namespace peldador.Utils {
	/// <summary>
	/// All the possible external linking types between two objects relative to their x coordinate.
	/// </summary>
	public enum ExternalXAnchor {
		Free,
		/// <summary>
		/// Sticks the left side of the object to the right side of the target.
		/// </summary>
		Left,
		/// <summary>
		/// Sticks the right side of the object to the left side of the target.
		/// </summary>
		Right
	}
}
