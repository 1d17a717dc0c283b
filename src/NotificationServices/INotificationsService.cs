/*
 * Defines the contract for local-notification services and the payload they take.
 * NotificationsCentral forwards each call to one implementation. The shown implementations read
 * different payload fields: the NativeToolkit one uses title, body, fire date, sound and icon
 * paths, while the dummy uses only the fire date.
 */
using System;
using System.Collections;

namespace peldador.NotificationServices
{
    //Interface de Serviço de Notificação, implementado pelas partes do sistema em Plataformas Específicas
    public interface INotificationsService
    {
        void ScheduleLocalNotification(LocalNotificationPayload localNotification);
		
		void CancelLocalNotification(LocalNotificationPayload localNotification);
		
		void ClearLocalNotifications();
		
		void AskForPermissions();
		
		LocalNotificationPayload[] ScheduledLocalNotifications {get;}
		
		bool WasLaunchedFromLocalNotification {get;}
    }
	
	/// <summary>
	/// The class does not override Equals, so cancelling by payload matches only the same instance
	/// that was scheduled.
	/// </summary>
	public class LocalNotificationPayload
	{
		public string alertAction { get; set; }
		public string alertTitle { get; set; }
		public string alertBody { get; set; }
		public string alertLaunchImage { get; set; }
		public int applicationIconBadgeNumber { get; set; }
		public DateTime fireDate { get; set; }
		public bool hasAction { get; set; } 
		public CalendarIdentifier repeatCalendar { get; set; }
		public CalendarUnit repeatInterval { get; set; }
		public string soundName { get; set; }
		public string timeZone { get; set; }
		public string iconPath { get; set; }
		public string largeIconPath { get; set; }
		public IDictionary userInfo { get; set; }
	}
}
