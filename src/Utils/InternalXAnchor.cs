namespace peldador.Utils  {
	/// <summary>
	/// All the possible internal linking types between two objects relative to their x coordinate.
	/// </summary>
	public enum InternalXAnchor
	{
		/// <summary>
		/// Indicates that the left edge of this object will be placed on the left edge of the target.
		/// </summary>
		Right,
		/// <summary>
		/// Indicates that the centers of the two objects will be aligned.
		/// </summary>
		Center,
		/// <summary>
		/// Indicates that the right edge of this object will be placed on the right edge of the target.
		/// </summary>
		Left
	}
}
