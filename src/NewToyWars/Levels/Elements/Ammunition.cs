/*
 * Projectile component. Launch adds a Rigidbody, sets it to 2D mode with continuous dynamic
 * collision, applies the launch velocity as an impulse and raises OnLaunch. Collisions are passed
 * on through OnCollided. Destroy removes the body, hands removal to the required
 * BaseObjectDestroyMethod and raises OnDestroyed.
 */
using peldador.NewToyWars.Destroyer;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements {
	/// <summary>
	/// Munición de los cañones
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(BaseObjectDestroyMethod))]
	public class Ammunition : MonoBehaviour {
		public delegate void AmmunitionLaunchedHandler(Ammunition ammunition, Vector2 launchVelocity);
		public event AmmunitionLaunchedHandler OnLaunch;

		public delegate void AmmunitionCollidedHandler(Ammunition ammunition, Collision collision);
		public event AmmunitionCollidedHandler OnCollided;

		public delegate void AmmunitionDestroyedHandler(Ammunition ammunition);
		public event AmmunitionDestroyedHandler OnDestroyed;

		private BaseObjectDestroyMethod mObjectDestroyMethod;

		protected virtual void Awake() {
			mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod> ();
		}

		void OnCollisionEnter(Collision collision) {
			OnCollided (this, collision);
		}

		public void Launch(Vector2 launchVelocity) {
			// The physics body is created only here, at launch.
			gameObject.AddComponent<Rigidbody> ();
			GetComponent<Rigidbody> ().Set2DMode ();
			GetComponent<Rigidbody> ().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			// Impulse mode applies the vector as an instant change in momentum, so with the
			// default mass of 1 the starting velocity equals launchVelocity.
			GetComponent<Rigidbody> ().AddForce(launchVelocity, ForceMode.Impulse);
			if (OnLaunch != null) {
				OnLaunch (this, launchVelocity);
			}
		}

		protected void Destroy() {
			// This call takes an argument, so it resolves to Unity's static Object.Destroy, not to
			// this method.
			Destroy (gameObject.GetComponent<Rigidbody> ());
			mObjectDestroyMethod.Destroy ();
			if (OnDestroyed != null) {
				OnDestroyed (this);
			}
		}
	}
}
