namespace peldador.Utils  {
	/// <summary>
	/// All the possible internal linking types between two objects relative to their y coordinate.
	/// </summary>
	public enum InternalYAnchor {
		/// <summary>
		/// Indicates that the top edge of this object will be placed on the top edge of the target.
		/// </summary>
		Top,
		/// <summary>
		/// Indicates that the centers of the two objects will be aligned.
		/// </summary>
		Middle,
		/// <summary>
		/// Indicates that the bottom edge of this object will be placed on the bottom edge of the target.
		/// </summary>
		Bottom
	}
}
