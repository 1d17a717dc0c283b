/*
 * Shows whether notifications are allowed in the saved settings, and opens the permission dialog
 * when pressed.
 */
using peldador.tk2d;
using peldador.Utils;
using UnityEngine;
using peldador.MedievalToyWars.Views;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class NotificationButton : MonoBehaviour
	{
		[SerializeField] private tk2dBaseSprite _icon;
		
		#region General methods
		private void Awake()
		{
			this.UpdateState();
		}
		
		public void UpdateState()
		{
			_icon.SetSprite( SaveManagerAdditions.IsNotificationAllowed() ? GameConstants.NOTIFICATION_ON_INDEX : GameConstants.NOTIFICATION_OFF_INDEX );
		}

		public void EvaluateMute()
		{
			// The icon is refreshed once the dialog reports back, whatever the answer.
			NotificationPermissionDialogCreator.ShowDialog( ( bool allowed ) => 
		       {
				UpdateState ();
			});
		}
		#endregion
	}
}
