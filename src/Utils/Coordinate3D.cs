using System;

namespace peldador.Utils {
	/// <summary>
	/// Defines a 3 dimension coordinate.
	/// </summary>
	[Flags]
	public enum Coordinate3D {
		/// <summary>
		/// Each axis is its own bit, so axes combine; for example, X | Z is 5.
		/// </summary>
		X = 1,
		Y = 2,
		Z = 4
	}
}
