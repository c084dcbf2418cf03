// Stand-in for a local-notification plugin (the device's notification scheduler): not the device,
// a plain replacement that keeps the scheduled list and prints each change.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LocalNotifications
{
	public class ScheduledNotification
	{
		public int id;
		public string title;
		public string text;
		public DateTime fireTime;
		/// <summary>Zero for a notification that fires once.</summary>
		public TimeSpan repeatInterval;
	}

	public static class NotificationCenter
	{
		public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

		/// <summary>
		/// As on a device, a notification with the same id replaces the one already scheduled.
		/// </summary>
		public static void Schedule(int id, string title, string text, TimeSpan delay, TimeSpan repeatInterval)
		{
			Scheduled.RemoveAll(n => n.id == id);
			ScheduledNotification notification = new ScheduledNotification();
			notification.id = id;
			notification.title = title;
			notification.text = text;
			notification.fireTime = DateTime.Now + delay;
			notification.repeatInterval = repeatInterval;
			Scheduled.Add(notification);
			Debug.Log("Notifications: #" + id + " \"" + title + "\" \"" + text + "\" at " + notification.fireTime + ", repeat " + repeatInterval);
		}

		public static void CancelAll()
		{
			Scheduled.Clear();
			Debug.Log("Notifications: all cancelled");
		}
	}
}
