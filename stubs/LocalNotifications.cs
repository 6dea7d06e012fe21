// Stand-in for the phone's local notification scheduler: keeps what is scheduled, by id (the same id replaces).
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
	private static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();

	public static void Schedule(int id, DateTime fireTimeUtc, string title, string subtitle, string titleAndSub)
	{
		Cancel(id);
		scheduled.Add(new ScheduledNotification { Id = id, FireTimeUtc = fireTimeUtc, Title = title, Subtitle = subtitle, TitleAndSub = titleAndSub });
	}

	public static void Cancel(int id)
	{
		scheduled.RemoveAll(n => n.Id == id);
	}

	public static void CancelAll()
	{
		scheduled.Clear();
	}

	/// <summary>A copy of what is scheduled now, in the order it was scheduled.</summary>
	public static List<ScheduledNotification> Scheduled
	{
		get { return new List<ScheduledNotification>(scheduled); }
	}
}

public class ScheduledNotification
{
	public int Id;
	public DateTime FireTimeUtc;
	public string Title;
	public string Subtitle;
	public string TitleAndSub;
}
