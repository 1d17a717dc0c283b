/*
 * Toggles game sound muting and shows the matching on or off icon, refreshed on Awake and after
 * each toggle.
 */
using peldador.MedievalToyWars.Serializables;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables;
using peldador.tk2d;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class MuteButton : MonoBehaviour
	{
		[SerializeField] private tk2dBaseSprite _icon;

		#region General methods
		private void Awake()
		{
			this.UpdateState();
		}
		
		public void UpdateState()
		{
			_icon.SetSprite( SoundController.IsMuted() ? GameConstants.BERRANTE_OFF_INDEX : GameConstants.BERRANTE_ON_INDEX );
		}

		public void EvaluateMute()
		{
			// Flips the current mute state, then redraws the icon to match.
			SoundController.Mute( !SoundController.IsMuted() );

			UpdateState ();
		}
		#endregion
	}
}
