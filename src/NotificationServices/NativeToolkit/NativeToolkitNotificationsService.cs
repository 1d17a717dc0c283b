/*
 * Schedules local notifications through the NativeToolkit plugin. Each one gets a sequential id
 * starting at 0 for this instance, and the id-to-payload entry is kept so payloads can later be
 * cancelled and listed. The native call takes a delay in whole minutes instead of a date.
 */
using System;
using System.Collections.Generic;

namespace peldador.NotificationServices.NativeToolkit
{
	public class NativeToolkitNotificationsService : INotificationsService
	{
		private const string DEFAULT_SOULD = "";
		
		private int mCurrentId = 0;
		private Dictionary<int, LocalNotificationPayload> mNotifications = new Dictionary<int, LocalNotificationPayload>();
				
		public void AskForPermissions()
		{
		}
		
		public void ScheduleLocalNotification(LocalNotificationPayload localNotification)
		{
			DateTime now = DateTime.Now;
			// Stays empty when the payload has no sound name.
			string soundName = string.Empty;

			if(!string.IsNullOrEmpty(localNotification.soundName))
			{
				soundName = Utils.StringExtensions.RemoveExtension(localNotification.soundName);
			}
			
			// The delay is rounded up. A fire date 61 seconds ahead gives 1.02 minutes, which
			// becomes 2, so the notification never fires before its date. A past date gives zero
			// or a negative value.
			TimeSpan fireDateSpan = localNotification.fireDate.Subtract(now);
			global::NativeToolkit.ScheduleLocalNotification(localNotification.alertTitle, localNotification.alertBody, mCurrentId, (int)Math.Ceiling(fireDateSpan.TotalMinutes), soundName, false, localNotification.iconPath, localNotification.largeIconPath);
						
			this.mNotifications.Add(this.mCurrentId, localNotification);
			++mCurrentId;
		}
		
		public void CancelLocalNotification(LocalNotificationPayload localNotification)
		{
			int? foundNotificationId = null;
			
			foreach(int notificationId in mNotifications.Keys)
			{
				// This is reference equality, and only the first matching entry is cancelled.
				if(mNotifications[notificationId].Equals(localNotification))
				{
					foundNotificationId = notificationId;
					global::NativeToolkit.ClearLocalNotification(notificationId);
					break;
				}
			}
			
			// The removal waits until after the loop because changing a dictionary while
			// enumerating its keys throws.
			if(foundNotificationId.HasValue)
			{
				mNotifications.Remove(foundNotificationId.Value);	
			}
		}
		
		public void ClearLocalNotifications()
		{
			// The local map is emptied too, so ScheduledLocalNotifications no longer lists the
			// cleared items.
			global::NativeToolkit.ClearAllLocalNotifications();
			mNotifications.Clear();
		}
		
		public LocalNotificationPayload[] ScheduledLocalNotifications {
			get {
				// Returns a copied array, so changes to it do not affect the stored entries.
				// Dictionary order is not guaranteed.
				return new List<LocalNotificationPayload>(mNotifications.Values).ToArray();
			}
		}
				
		public bool WasLaunchedFromLocalNotification
		{
			get
			{
				return global::NativeToolkit.WasLaunchedFromNotification();
			}
		}
	}
}
