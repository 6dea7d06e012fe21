/*
 * Wraps one local notification: Fire hands every field to LocalNotifications.Schedule under
 * ForcedID, Cancel removes it by that same ID, and ClearAllNotifs removes every scheduled one at
 * once.
 */
using System;

/// <summary>
/// A local push notification shown at TargetTime (UTC). Firing the same ForcedID again replaces it.
/// </summary>
public class Notif
{
    public DateTime CreationTime { get; set; }
    public DateTime TargetTime { get; set; }
    public string Title { get; set; }
    public string Subtitle { get; set; }
    public string TitleAndSub { get; set; }
    public int ForcedID { get; set; }

    public void Fire()
    {
        LocalNotifications.Schedule(ForcedID, TargetTime, Title, Subtitle, TitleAndSub);
    }

    public void Cancel()
    {
        LocalNotifications.Cancel(ForcedID);
    }

    /// <summary>
    /// Each field is a value type or a string, so the copy shares nothing mutable with this Notif.
    /// </summary>
    public Notif DeepCopy()
    {
        return new Notif
        {
            CreationTime    = CreationTime,
            TargetTime      = TargetTime,
            Title           = Title,
            Subtitle        = Subtitle,
            TitleAndSub     = TitleAndSub,
            ForcedID        = ForcedID,
        };
    }

    public static void ClearAllNotifs()
    {
        LocalNotifications.CancelAll();
    }
}
