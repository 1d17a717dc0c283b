/*
 * Local notification service that asks for permission and schedules, cancels or clears payloads.
 * It also lists the scheduled notifications and reports whether the app was launched from one.
 */
namespace peldador.NotificationServices {
	/// <summary>
	/// Representation of a notification service.
	/// </summary>
	public interface INotificationsService {
		void AskForPermissions();
		void ScheduleLocalNotification(LocalNotificationPayload localNotification);
		void CancelLocalNotification(LocalNotificationPayload localNotification);

		void ClearLocalNotifications();

		LocalNotificationPayload[] ScheduledLocalNotifications { get; }

		bool WasLaunchedFromLocalNotification { get; }
	}
}
