using peldador.NewToyWars.Helpers;
using peldador.NewToyWars.Serializables;
using peldador.Physics;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements {
	/// <summary>
	/// Core de apuntado y generador de munición.
	/// </summary>
	[DisallowMultipleComponent]
	public class Cannon : MonoBehaviour {
		public delegate void CannonHandler(Cannon cannon);
		public event CannonHandler OnStartAiming;
		public event CannonTargetSetHandler OnAim;
		public event CannonFireHandler OnFire;
		public event CannonHandler OnEndAiming;

		public delegate void CannonTargetSetHandler(Cannon cannon, Vector2 velocity);
		public delegate void CannonFireHandler(Cannon cannon, Vector2 velocity, Ammunition ammunition);

		/// <summary>
		/// Created at runtime as a child of the turret, so it rotates with the barrel.
		/// </summary>
		private GameObject mBombExitMarker;
		private Vector2 _mLaunchVelocity;
		private Vector2 _mBombExitOffset;

		#region Editable variables
		[SerializeField] private tk2dBaseSprite _turret;
		[SerializeField] private float _turretStartingAngle = MathConstants.HalfPI;
		#endregion

		public Vector2 BombExitOffset {
			get {
				return _mBombExitOffset;
			}
			// Needs Awake to have run, since the marker is created there.
			set {
				_mBombExitOffset = value;
				mBombExitMarker.transform.localPosition = value;
			}
		}

		/// <summary>
		/// Posición de la turreta
		/// </summary>
		public Vector2 TurretPosition {
			get {
				return _turret.transform.position;
			}
		}

		/// <summary>
		/// La posición del marcador exactamente
		/// </summary>
		public Vector2 BombExitPosition {
			get {
				return mBombExitMarker.transform.position;
			}
		}

		/// <summary>
		/// Velocidad de lanzamiento del proyectil. Se debe cuidar de evitar valores nulos evitando apuntar
		/// por debajo de la turreta
		/// </summary>
		public Vector2 LaunchVelocity {
			get {
				return _mLaunchVelocity;
			}
		}

		private void Awake() {
			mBombExitMarker = new GameObject ("BombExitMarker");
			mBombExitMarker.transform.parent = _turret.transform;
			mBombExitMarker.transform.localPosition = Vector3.zero;
		}

		public void StartAiming() {
			if (OnStartAiming != null) {
				OnStartAiming (this);
			}
		}

		public void EndAiming() {
			if (OnEndAiming != null) {
				OnEndAiming (this);
			}
		}

		/// <summary>
		/// Posiciona la turreta y actualiza LaunchVelocity si se puede lanzar el proyectil. Se proporcona
		/// la gravedad y la velocidad de lanzamiento ideales.
		/// </summary>
		public bool SetTurretTarget(Vector2 launchVelocity, float gravity) {
			#region Rotación inicial
			// Only upward directions, 0 to pi radians, are accepted; the turret rotates first so
			// the exit marker's height can be read.
			float angle = launchVelocity.GetAngle ();
			if (angle < 0.0f || angle > MathConstants.PI) return false;
			_turret.transform.rotation = Quaternion.Euler (0, 0, (angle - _turretStartingAngle) * Mathf.Rad2Deg);
			#endregion

			float entranceBombYHeigth = BombExitPosition.y - TurretPosition.y;
			// NaN means the shell cannot reach the needed height from the barrel tip, so the
			// target is rejected.
			float desiredYVelocity = SimulatedPhysicsHelper.CalculateFinalVelocityTorricelli (launchVelocity.y, gravity, entranceBombYHeigth);

			if (float.IsNaN(desiredYVelocity)) return false;

			// The horizontal part is kept and only the vertical speed is corrected for the raised
			// exit point, so the turret is rotated again.
			_mLaunchVelocity = new Vector2(launchVelocity.x, desiredYVelocity);
			angle = _mLaunchVelocity.GetAngle ();

			// La rotación angular depende del ángulo inicial de la turreta
			_turret.transform.rotation = Quaternion.Euler (0, 0, (angle - _turretStartingAngle) * Mathf.Rad2Deg);

			if (OnAim != null) {
				OnAim (this, LaunchVelocity);
			}
			return true;
		}

		/// <summary>
		/// Genera la munición y la dispara.
		/// </summary>
		public void Fire(Ammunition ammunition) {
			// Takes the cannon's parent and depth, and the exit point's x and y.
			ammunition.transform.parent = transform.parent;
			ammunition.transform.position = new Vector3 (BombExitPosition.x, BombExitPosition.y, transform.position.z);
			ammunition.Launch (_mLaunchVelocity);

			if (OnFire != null) {
				OnFire (this, _mLaunchVelocity, ammunition);
			}
		}
	}
}
