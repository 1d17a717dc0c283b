using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels.Elements;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements {
	/// <summary>
	/// Personajes del juego autorizados a obtener puntos de vida.
	/// Pueden ser amigables(coir/obtstructor) o hostiles (spike).
	/// </summary>
	public abstract class Character : MonoBehaviour {
		/// <summary>
		/// Subclasses set Faction through the inspector; state starts as Alive in Awake.
		/// </summary>
		public delegate void CharacterHandler(Character characterIdentifier);
		public event CharacterHandler OnDie;

		[SerializeField]
		[FactionList]
		private int _faction;

		private CharacterState _mCurrentCharacterState;

		#region Getters and setters
		public int Faction {
			get {
				return _faction;
			}
		}

		public CharacterState CurrentCharacterState {
			get {
				return _mCurrentCharacterState;
			}
		}

		#endregion

		#region Awake (and Start instead)
		protected virtual void Awake() {
			_mCurrentCharacterState = CharacterState.Alive;
		}		
		#endregion

		/// <summary>
		/// Actualiza el estado del personaje y lanza el evento de muerte
		/// </summary>
		public void Die() {
			_mCurrentCharacterState = CharacterState.Dead;
			// Raised without a null check, so OnDie needs a subscriber before Die is called.
			OnDie (this);
		}
	}
}
