// Stand-in for NativeToolkit's NativeToolkit: local notifications are kept in memory (scheduled, cleared one by one or
// all at once) instead of being handed to the device; whether the app was launched from one is set by the host or a test.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeToolkit : MonoBehaviour {
	// One scheduled notification, as it was handed over.
	public sealed class LocalNotification {
		public string Title { get; internal set; }
		public string Message { get; internal set; }
		public int Id { get; internal set; }
		public int DelayInMinutes { get; internal set; }
		public string Sound { get; internal set; }
		public bool Vibrate { get; internal set; }
		public string SmallIcon { get; internal set; }
		public string LargeIcon { get; internal set; }
		// Wall-clock time at which the device would show it.
		public DateTime FireTime { get; internal set; }
	}

	private static readonly List<LocalNotification> sScheduled = new List<LocalNotification>();

	// The notifications scheduled and not cleared, in the order they were scheduled.
	public static IReadOnlyList<LocalNotification> ScheduledNotifications { get { return sScheduled; } }

	// What WasLaunchedFromNotification answers.
	public static bool LaunchedFromNotification { get; set; }

	// A notification with the id of one already scheduled replaces it, as on the device.
	public static void ScheduleLocalNotification(string title, string message, int id, int delayInMinutes, string sound,
		bool vibrate, string smallIcon, string largeIcon) {
		ClearLocalNotification(id);
		sScheduled.Add(new LocalNotification { Title = title, Message = message, Id = id, DelayInMinutes = delayInMinutes,
			Sound = sound, Vibrate = vibrate, SmallIcon = smallIcon, LargeIcon = largeIcon, FireTime = DateTime.Now.AddMinutes(delayInMinutes) });
	}

	public static void ClearLocalNotification(int id) {
		sScheduled.RemoveAll(notification => notification.Id == id);
	}

	public static void ClearAllLocalNotifications() {
		sScheduled.Clear();
	}

	public static bool WasLaunchedFromNotification() {
		return LaunchedFromNotification;
	}
}
