/*
 * A static facade that forwards every notification call to the service set by Initialize. While
 * none is set, calls go to a shared DummyNotificationsService, so they only log and report nothing
 * scheduled. Initialize can be called again to swap services. Payloads scheduled through the
 * previous service are not listed or cancellable through the new one, because each service keeps
 * its own records.
 */
using peldador.NotificationServices;
using peldador.NotificationServices.NativeToolkit;

namespace peldador.NotificationServices
{
	public static class NotificationsCentral
	{
		private static INotificationsService sNotificationsService;
		private static DummyNotificationsService sDummyNotificationService = new DummyNotificationsService();	
		
		private static INotificationsService NotificationsService
		{
			get
			{					
				// The check runs on every access, so Initialize(null) switches calls back to the
				// dummy service.
				if(sNotificationsService == null)
				{					
					return NotificationsCentral.sDummyNotificationService;	
				}
				else
				{
					return NotificationsCentral.sNotificationsService;	
				}
			}
		}
		
		public static void Initialize(INotificationsService notificationService)
		{
			NotificationsCentral.sNotificationsService = notificationService;
		}
		
		public static void AskForPermissions()
		{
			NotificationsCentral.NotificationsService.AskForPermissions();
		}
		
		public static void ScheduleLocalNotification(LocalNotificationPayload localNotification)
		{
			NotificationsCentral.NotificationsService.ScheduleLocalNotification(localNotification);
		}
		
		public static void CancelLocalNotification(LocalNotificationPayload localNotification)
		{
			NotificationsCentral.NotificationsService.CancelLocalNotification(localNotification);
		}
		
		public static void ClearLocalNotifications()
		{
			NotificationsCentral.NotificationsService.ClearLocalNotifications();
		}
		
		public static LocalNotificationPayload[] ScheduledLocalNotifications
		{
			get
			{
				return NotificationsCentral.NotificationsService.ScheduledLocalNotifications;
			}
		}
		
		public static bool WasLaunchedFromLocalNotification
		{
			get
			{
				return NotificationsCentral.NotificationsService.WasLaunchedFromLocalNotification;					
			}
		}
		
	}
}
