using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.TrajectoryCalculators;
using peldador.NewToyWars.Levels.TrajectoryDelimiters;
using peldador.NewToyWars.Levels.TrajectoryDrawers;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.NewToyWars.Levels {
	/// <summary>
	/// Recibe todos los inputs del usuario para hacer apuntar el cañon.
	/// </summary>
	public class AimListener : IInputReceivable {
		/// <summary>
		/// Cámara utilizada en el dibujado de la escena
		/// </summary>
		private Camera mCamera;

		/// <summary>
		/// Modo en pausa debido al comienzo de apuntar. Puede ser sobreescrito si un 
		/// toque ha terminado lo antes posible.
		/// </summary>
		private bool mCouldBeganStartAiming;

		/// <summary>
		/// Component which actuates on the turret and draw the bomb trajectory
		/// </summary>
		private Cannon _mSelectedCannon;

		/// <summary>
		/// Tool which draws the bomb trajectory
		/// </summary>
		private BaseTrajectoryDrawer _mTrajectoryDrawer;

		/// <summary>
		/// Sirve para controlar el intervalo de tiempo mínimo entre dibujados de la trayectoria
		/// </summary>
		private BaseTrajectoryDelimiter _mTrajectoryDelimiter;

		/// <summary>
		/// The tool ii will use to calculate all values used to make the turret work 
		/// and the bomb arrive to the world position where the user touched
		/// </summary>
		private BaseTrajectoryCalculator _mTrajectoryCalculator;

		/// <summary>
		/// Used to count until IntervalToDrawTrajectory to try update again
		/// </summary>
		private float mCurrentTime;

		/// <summary>
		/// If a valid trajectory to draw has been found
		/// </summary>
		private bool mCanDrawTrajectory;

		/// <summary>
		/// Last touched world position which made a valid trajectory
		/// </summary>
		private Vector2 mUsedTouchedWorldPosition;

		/// <summary>
		/// Last time spent to bomb to arrive if the user touch in last mUsedTouchedWorldPosition
		/// </summary>
		private float mUsedTimeToShotArrive;

		/// <summary>
		/// Última gravedad que asegura un lanzamiento válido teniendo en cuenta mUsedTouchedWorldPosition
		/// </summary>
		private float mUsedYGravity;

		/// <summary>
		/// Sets whether a finished touch fires or only ends aiming; the drawer also receives it.
		/// </summary>
		private bool _mCanShoot = true;
		/// <summary>
		/// Compared against squared distance, so 0.3 means a radius of about 0.55 world units
		/// around the turret.
		/// </summary>
		private float _mSquaredMinimumMagnitudeToShot = 0.3f;

		public AimListener() {}

		public bool CanShoot {
			get {
				return _mCanShoot;
			}
			set {
				_mCanShoot = value;
			}
		}

		/// <summary>
		/// The camera comes from the parent hierarchy; touch positions are converted with it, so it
		/// must exist before the first touch.
		/// </summary>
		void Awake() {
			mCamera = gameObject.GetParentCamera();
		}

		/// <summary>
		/// El intervalo de apuntado y muestra de trayectoria
		/// </summary>
		public float IntervalToDrawTrajectory {
			get;
			set;
		}

		/// <summary>
		/// Component which actuates on the turret and draw the bomb trajectory
		/// </summary>
		public Cannon SelectedCannon {
			get {
				return _mSelectedCannon;
			}
			set {
				_mSelectedCannon = value;
			}
		}

		/// <summary>
		/// Tool which draws the bomb trajectory
		/// </summary>
		public BaseTrajectoryDrawer TrajectoryDrawer {
			get {
				return _mTrajectoryDrawer;
			}
			set {
				_mTrajectoryDrawer = value;
			}
		}

		/// <summary>
		/// Sirve para controlar el intervalo de tiempo mínimo entre dibujados de la trayectoria
		/// </summary>
		public BaseTrajectoryDelimiter TrajectoryDelimiter {
			get {
				return _mTrajectoryDelimiter;
			}
			set {
				_mTrajectoryDelimiter = value;
			}
		}

		/// <summary>
		/// Devuelve el vector desplazamiento desde el punto (donde se ha tocado en pixeles/donde se ha tocado en mundo)
		/// para que sea más cómodo manejar el cañón. 
		/// Nota: la donde se ha tocado en pixeles que convierte a donde se ha tocado en mundo viene dada sin contar este desplazamiento.
		/// </summary>
		public delegate Vector2 TouchOffsetHandle (Vector2 bombExitOffset);

		/// <summary>
		/// Devuelve el vector desplazamiento desde el punto (donde se ha tocado en pixeles/donde se ha tocado en mundo)
		/// para que sea más cómodo manejar el cañón. 
		/// Nota: la donde se ha tocado en pixeles que convierte a donde se ha tocado en mundo viene dada sin contar este desplazamiento.
		/// </summary>
		public TouchOffsetHandle TouchOffsetGenerator {
			get;
			set;
		}

		/// <summary>
		/// The tool ii will use to calculate all values used to make the turret work 
		/// and the bomb arrive to the world position where the user touched
		/// </summary>
		public BaseTrajectoryCalculator TrajectoryCalculator {
			get {
				return _mTrajectoryCalculator;
			}
			set {
				_mTrajectoryCalculator = value;
			}
		}

		public float SquaredMinimumMagnitudeToShot {
			get {
				return _mSquaredMinimumMagnitudeToShot;
			}
			set {
				_mSquaredMinimumMagnitudeToShot = value;
			}
		}

		/// <summary>
		/// Releasing the finger also stops aiming and hides the trajectory so no stale arc stays on
		/// screen.
		/// </summary>
		public override void ResetFingerId() {
			base.ResetFingerId ();
			SelectedCannon.EndAiming ();
			TrajectoryDrawer.Clear ();
			mCanDrawTrajectory = false;
		}

		public override void OnStart () {}

		/// <summary>
		/// Only one finger aims at a time; other fingers are ignored until the current one ends.
		/// </summary>
		public override bool OnTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase, int fingerId) {
			Vector3 touchedWorldPosition = mCamera.ScreenToWorldPoint (screenPosition);
			switch (touchPhase)	{
			case InputManager.TouchPhases.Began:
				if (!HasFingerPressed) {
					mCurrentFingerId = fingerId;
					if (Aim ((Vector2)touchedWorldPosition)) {
						StartAimingWithTheCannon ();
					} else {
						// A touch that starts at an invalid spot still holds the finger; aiming
						// begins on the first valid move.
						mCouldBeganStartAiming = false;
					}
				}
				break;

			case InputManager.TouchPhases.Moved:
				if (fingerId == mCurrentFingerId) {
					if (Aim ((Vector2)touchedWorldPosition)) {
						// Makes sure StartAiming is raised only once per touch, even across many
						// valid moves.
						if (!mCouldBeganStartAiming) {
							StartAimingWithTheCannon ();
						}
					}
				}
				break;
			
			case InputManager.TouchPhases.Ended:
				if (fingerId == mCurrentFingerId) {
					// The shot uses the release position; an invalid release or a blocked shot
					// only ends aiming.
					if (Aim ((Vector2)touchedWorldPosition) && CanShoot) {
						SelectedCannon.Fire (AmmunitionFactory.CreateAmmunition ());
					} else {
						SelectedCannon.EndAiming ();
					}
					TrajectoryDrawer.Clear ();
					mCanDrawTrajectory = false;
					RemoveFingerId ();
				}
				break;
			}
			return base.OnTouch (screenPosition, touchPhase, fingerId);
		}

		private void StartAimingWithTheCannon() {
			mCouldBeganStartAiming = true;
			SelectedCannon.StartAiming ();
		}

		/// <summary>
		/// Redraws at most once per IntervalToDrawTrajectory so the arc can refresh without being
		/// rebuilt every frame.
		/// </summary>
		void LateUpdate () {
			mCurrentTime += Time.deltaTime;
			if (mCurrentTime >= IntervalToDrawTrajectory) {
				mCurrentTime = 0;
				DrawTrajectory ();
			}
		}

		void DrawTrajectory() {
			if (mCanDrawTrajectory) {
				TrajectoryDrawer.Draw (
					TrajectoryDelimiter.GetPoints (SelectedCannon.BombExitPosition, SelectedCannon.LaunchVelocity, mUsedTouchedWorldPosition, mUsedTimeToShotArrive, mUsedYGravity),
					CanShoot
					);
			}
		}

		/// <summary>
		/// Returns true and stores the values for later redraws only when the cannon accepts the
		/// target.
		/// </summary>
		private bool Aim(Vector2 touchedWorldPosition) {
			TrajectoryDrawer.Clear ();

			Vector2 turretPosition = SelectedCannon.TurretPosition;

			/// Utilizar un offset hace que que el cañón se pueda manejar mejor debido a que se 
			/// puede modificar que la punta del cañón esté bajo el dedo u otro compotamiento
			/// para favorecer comodidad
			if (TouchOffsetGenerator != null) {
				// The offset gets the exit point relative to the turret, so it can be shaped to
				// the barrel length.
				touchedWorldPosition += TouchOffsetGenerator (SelectedCannon.BombExitPosition - turretPosition);
			}


			// Targets below the turret or too close to it are rejected, which keeps the launch
			// velocity away from zero or downward values.
			if (touchedWorldPosition.y >= turretPosition.y &&
				touchedWorldPosition.GetDistanceSquared(turretPosition) >= SquaredMinimumMagnitudeToShot) {
				float yGravity = TrajectoryCalculator.GetGravity ();
				Vector2 launchVelocity = TrajectoryCalculator.CalculateLaunchVelocity (touchedWorldPosition, turretPosition);

				if (SelectedCannon.SetTurretTarget (launchVelocity, yGravity)) {
					// Uses the velocity the cannon corrected for the barrel height, not the ideal
					// one.
					float timeToShotArrive = TrajectoryCalculator.CalculateTimeToArrive (SelectedCannon.LaunchVelocity, touchedWorldPosition, turretPosition);

					mUsedTouchedWorldPosition = touchedWorldPosition;
					mUsedTimeToShotArrive = timeToShotArrive;
					mUsedYGravity = yGravity;

					mCanDrawTrajectory = true;
					DrawTrajectory ();

					return true;
				}
			}
			// Any failure hides the arc until a valid target is found again.
			mCanDrawTrajectory = false;
			return false;
		}
	}
}
