using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.Utils.Loaders {
	/// <summary>
	/// Plays a sound when its button is pressed and another when it is released; an empty alias
	/// plays nothing. Subclasses play the alias through their sound engine.
	/// </summary>
	public abstract class AbstractSoundEffect : ITouchableEffects {
		#region Editable variables
		[SerializeField] private string _touchBeganAlias;
		[SerializeField] private string _touchEndedAlias;
		#endregion

		public override void OnTouchBegan() {
			if (!string.IsNullOrEmpty(_touchBeganAlias)) {
				PlayEffect(_touchBeganAlias);
			}
		}

		public override void OnTouchEnded() {
			if (!string.IsNullOrEmpty(_touchEndedAlias)) {
				PlayEffect(_touchEndedAlias);
			}
		}

		protected abstract void PlayEffect(string alias);
	}
}
