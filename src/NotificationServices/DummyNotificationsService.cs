/*
 * A notification service that schedules nothing. Each action only writes a console line, with the
 * fire date for schedule and cancel. Queries report no scheduled notifications and no launch from
 * a notification. NotificationsCentral uses this service while none has been set.
 */
using UnityEngine;

namespace peldador.NotificationServices
{
	public class DummyNotificationsService : INotificationsService
	{		
		public DummyNotificationsService ()
		{}
		
		public void ScheduleLocalNotification(LocalNotificationPayload localNotification)
		{	
			Debug.Log("DummyNotificationsService:ScheduleLocalNotification:" + localNotification.fireDate.ToString());
		}
		
		public void CancelLocalNotification(LocalNotificationPayload localNotification)
		{
			Debug.Log("DummyNotificationsService:CancelLocalNotification:" + localNotification.fireDate.ToString());	
		}
		
		public void ClearLocalNotifications()
		{
			Debug.Log("DummyNotificationsService:ClearLocalNotifications");
		}
		
		public LocalNotificationPayload[] ScheduledLocalNotifications
		{
			get
			{
				// A new empty array is returned on each read.
				return new LocalNotificationPayload[0];
			}
		}
		
		public void AskForPermissions()
		{
			Debug.Log("DummyNotificationsService:AskForPermissions");
		}
		
		public bool WasLaunchedFromLocalNotification
		{
			get
			{
				return false;
			}
		}
	}
}
