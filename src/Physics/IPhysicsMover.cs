using UnityEngine;

namespace peldador.Physics {
	/// <summary>
	/// Makes a box able to move.
	/// </summary>
	public interface IPhysicsMover {
		/// <summary>
		/// Sets the position of this object.
		/// </summary>
		void Move(Vector3 position);
	}
}
