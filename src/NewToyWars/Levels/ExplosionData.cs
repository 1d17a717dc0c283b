/*
 * Immutable set of arguments for Rigidbody.AddExplosionForce, filled only by the constructor.
 * FlyingPiece passes Force, Position, Radius, UpwardsModifier and Mode to that call in that order.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels
{
	public class ExplosionData
	{
		private float _mForce;
		private Vector3 _mPosition;
		private float _mRadius;
		private float _mUpwardsModifier;
		private ForceMode _mMode;

		public ExplosionData(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode)
		{
			_mForce = force;
			_mPosition = position;
			_mRadius = radius;
			_mUpwardsModifier = upwardsModifier;
			_mMode = mode;
		}

		public float Force { get { return _mForce; } }
		public Vector3 Position { get { return _mPosition; } }
		public float Radius { get { return _mRadius; } }
		public float UpwardsModifier { get { return _mUpwardsModifier; } }
		public ForceMode Mode { get { return _mMode; } }
	}
}
