using peldador.MedievalToyWars.InterfaceElements;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
	/// <summary>
	/// Settings opened from the map: sound mute, notification permission and the credits.
	/// </summary>
	public class SettingsView : IInputReceivable
	{
		#region Serialized fields.

		[SerializeField]
		private GameObject _closeButton;
		[SerializeField]
		private MuteButton _muteButton;
		[SerializeField]
		private NotificationButton _notificationButton;
		[SerializeField]
		private GameObject _creditsButton;

		#endregion

		#region Unity cycle.

		private void Awake ()
		{
			RegisterButtonAction (_closeButton.name, gameobject => { }, gameobject => Close ());
			RegisterButtonAction (_muteButton.name, gameobject => { }, gameobject => _muteButton.EvaluateMute ());
			// Asks again for the notification permission; the icon follows the saved answer.
			RegisterButtonAction (_notificationButton.name, gameobject => { }, gameobject => _notificationButton.EvaluateMute ());
			RegisterButtonAction (_creditsButton.name, gameobject => { }, gameobject => ShowCredits ());
		}

		public override void OnStart ()
		{
		}

		#endregion

		#region Behaviour.

		/// <summary>
		/// The credits open on top of the settings, which are shown again when they close.
		/// </summary>
		private void ShowCredits ()
		{
			GameObject creditsView = ViewLoader.Instance.LoadView (ViewsNames.CreditsView);
			LayerManager.Instance.AddLayerOnTop (creditsView, true);
		}

		/// <summary>
		/// The map loads a new copy each time, so this one is destroyed.
		/// </summary>
		private void Close ()
		{
			LayerManager.Instance.RemoveLayer (this.gameObject, false, true);
		}

		#endregion

		#region IInputReceivable implementation.

		/// <summary>
		/// Returning true marks the escape key as handled.
		/// </summary>
		public override bool OnEscapeKeyDown ()
		{
			Close ();
			return true;
		}

		#endregion
	}
}
