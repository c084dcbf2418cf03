using System;
using LocalNotifications;

public class LocalNotificationController
{
	/// <summary>
	/// The first notification fires GameConstants.localNotificationTimeInHours from now, or at once
	/// with fireNow, and then repeats every repeatSeconds (0: once). The same id replaces the old one.
	/// </summary>
	public void CreateLocalNotification(int id, string title, string text, double repeatSeconds, bool fireNow)
	{
		TimeSpan delay = fireNow ? TimeSpan.Zero : TimeSpan.FromHours(GameConstants.localNotificationTimeInHours);
		NotificationCenter.Schedule(id, title, text, delay, TimeSpan.FromSeconds(repeatSeconds));
	}

	public void CancelNotifications()
	{
		NotificationCenter.CancelAll();
	}
}
