using System.Collections.Generic;

/// <summary>
/// The device's local notifications. Here they are kept, by id, as scheduled.
/// </summary>
public class NotificationsManager
{
	public class Notification
	{
		public string Ticker;
		public string Title;
		public string Message;
		public long DelayMs;
	}

	public Dictionary<string, Notification> Scheduled = new Dictionary<string, Notification>();

	public void AddNotification(string id, string ticker, string title, string message, long delayMs)
	{
		Scheduled[id] = new Notification { Ticker = ticker, Title = title, Message = message, DelayMs = delayMs };
	}

	public void RemoveNotification(string id)
	{
		Scheduled.Remove(id);
	}
}
