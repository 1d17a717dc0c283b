/*
 * Builds a tiny two-button popup asking whether notifications are allowed, and returns the view so
 * the caller can keep hold of it. Each button saves the choice, removes the popup layer and then
 * calls the result delegate with that choice. Choosing No also clears local notifications before
 * saving the refusal. Both button actions capture popupView, so they remove exactly the popup
 * created by this call.
 */
using peldador.NotificationServices;
using peldador.Utils;
using peldador.Utils.LayerSystem;


namespace peldador.MedievalToyWars.Views
{
    public static class NotificationPermissionDialogCreator
    {
        public static PopupView ShowDialog(NotificationPermissionDialogResult result)
        {
            var gameObject = ViewLoader.Instance.LoadView(ViewsNames.PopupView);            
            var popupView = gameObject.GetComponent<PopupView>();
			// The popup's text and buttons arrive through a PopupDatapack handed over with the
			// layer, not set on the view directly.
			LayerManager.Instance.AddLayerOnTop(popupView.gameObject, true,
                                                new PopupDatapack(PopupType.TwoButtons, 
			                                                      PopupSizes.Tiny,
						                                           LocalizationManager.GetText("INTERFACE", "NOTIFICATION_PERMISSION_QUESTION"),
			                                                       new PopupDatapack.ButtonDefinition[] {
			                                                       new PopupDatapack.ButtonDefinition(
				                                                       LocalizationManager.GetText("INTERFACE", "NO_TEXT").ToUpperInvariant(), 
				                                                       () =>
				                                                       {
                                                                           // Local notifications are cleared before the refusal
                                                                           // is saved.
                                                                           NotificationsCentral.ClearLocalNotifications();
                                                                           SaveManagerAdditions.SetIsNotificationAllowed(false);
					                                                       LayerManager.Instance.RemoveLayer(popupView.gameObject);
					                                                       // The caller is told only after the layer removal
					                                                       // has been requested.
					                                                       result(false);
				                                                       }, true),
			                                                       new PopupDatapack.ButtonDefinition(
				                                                       LocalizationManager.GetText("INTERFACE", "YES_TEXT").ToUpperInvariant(), 
				                                                       () =>
				                                                       {
                                                                            SaveManagerAdditions.SetIsNotificationAllowed(true);
                                                                           LayerManager.Instance.RemoveLayer(popupView.gameObject);
                                                                           result(true);
			                                                       }, false) }));
            return popupView;
        }

        /// <summary>
        /// The delegate receives true for Yes and false for No.
        /// </summary>
        public delegate void NotificationPermissionDialogResult(bool allowed);
    }
}
