/*
 * Four NotifIncentive kinds whose Init methods fill the same fields in the same order: a
 * notification ID, creation and target times in UTC, an expiry 24 hours after the target, a Notif
 * carrying those values and the texts, and a reward. Each Init then fires the Notif and returns
 * the incentive itself, so a caller can build and schedule it in one expression. The kinds differ
 * only in how they choose the target time, texts and reward. Every kind but ConfiguredIncentive
 * uses a fixed ID, so calling Init again replaces that kind's earlier notification instead of
 * adding a second one.
 */
using System;
using System.Collections.Generic;
using Engine;

public class NoonIncentive : NotifIncentive
{
    public NoonIncentive() : base() {}
    public Incentive Init(int credits)
    {
        // The next 12:00 local time: today while it is still morning, else tomorrow.
        DateTime noon = DateTime.Today.AddHours(12);
        // At 11:59 the target stays today; at exactly 12:00 the >= test moves it to tomorrow.
        if (DateTime.Now >= noon)
            noon = noon.AddDays(1);

        ForcedNotifID   = 2002;
        CreationTime    = DateTime.UtcNow;
        // DateTime.Today has Kind Local, so ToUniversalTime shifts the time by the device's
        // offset; for example, 12:00 at UTC+2 becomes 10:00 UTC.
        TargetTime      = noon.ToUniversalTime();
        ExpireTime      = TargetTime + TimeSpan.FromDays(1);

        Notif = new Notif
        {
            CreationTime    = CreationTime,
            TargetTime      = TargetTime,
            Title           = GameStrings.NoonIncentiveTitle,
            Subtitle        = GameStrings.NoonIncentiveSubtitle,
            TitleAndSub     = GameStrings.NoonIncentiveTitleAndSub,
            ForcedID        = ForcedNotifID,
        };
        // The resource is named "Credits", which User.UpdateResource adds straight to User.Credits
        // rather than to the Resources dictionary.
        Reward = new List<Resource>{ new Resource {Name = "Credits", Count = credits} };

        Notif.Fire();
        return this;
    }
}

public class SaleIncentive : NotifIncentive
{
    public SaleIncentive() : base() {}
    public Incentive Init()
    {
        ForcedNotifID   = 2003;
        CreationTime    = DateTime.UtcNow;
        // The target is pushed into the 9:00 to 22:00 local window. For example, Init at 07:00
        // gives tomorrow 07:00, which moves to 09:00. Init at 23:30 gives tomorrow 23:30, which
        // moves to 09:00 the day after that.
        TargetTime      = Util.EnsureGoodTiming(DateTime.UtcNow + TimeSpan.FromDays(1));
        ExpireTime      = TargetTime + TimeSpan.FromDays(1);

        Notif = new Notif
        {
            CreationTime    = CreationTime,
            TargetTime      = TargetTime,
            Title           = GameStrings.SaleIncentiveTitle,
            Subtitle        = GameStrings.SaleIncentiveSubtitle,
            TitleAndSub     = GameStrings.SaleIncentiveTitleAndSub,
            ForcedID        = ForcedNotifID,
        };
        // This name is neither Credits nor Exp, so User.UpdateResource would count it in
        // User.Resources under "SaleNotifCollect".
        Reward = new List<Resource>{ new Resource {Name = "SaleNotifCollect", Count = 1} };

        Notif.Fire();
        return this;
    }
}

/// <summary>
/// Announces the next game event when it starts. The caller makes sure there is a next event.
/// </summary>
public class EventStartIncentive : NotifIncentive
{
    public EventStartIncentive() : base() {}
    public Incentive Init()
    {
        // When NextEvent is null, the GetNextStartDate call below throws.
        GameEvent nextEvent = GameEventManager.Instance.NextEvent;

        ForcedNotifID   = 2004;
        CreationTime    = DateTime.UtcNow;
        // Event dates are local times.
        TargetTime      = nextEvent.GetNextStartDate().ToUniversalTime();
        ExpireTime      = TargetTime + TimeSpan.FromDays(1);

        // TitleAndSub is the title and subtitle joined by one space, while the other kinds take it
        // ready-made from GameStrings or the config.
        Notif = new Notif
        {
            CreationTime    = CreationTime,
            TargetTime      = TargetTime,
            Title           = nextEvent.StartNotifTitle,
            Subtitle        = nextEvent.StartNotifSubtitle,
            TitleAndSub     = nextEvent.StartNotifTitle + " " + nextEvent.StartNotifSubtitle,
            ForcedID        = ForcedNotifID,
        };
        Reward = new List<Resource>{ new Resource {Name = "EventStartNotifCollect", Count = 1} };

        Notif.Fire();
        return this;
    }
}

/// <summary>
/// A notification built from a NotificationConfig, due DelayMinutes after its trigger.
/// </summary>
public class ConfiguredIncentive : NotifIncentive
{
    public string Name;

    public ConfiguredIncentive() : base() {}
    public Incentive Init(NotificationConfig config)
    {
        Name            = config.Name;
        ForcedNotifID   = config.ForcedID;
        CreationTime    = DateTime.UtcNow;
        // Unlike SaleIncentive, no EnsureGoodTiming is applied here. For example, DelayMinutes 90
        // at 23:00 local targets 00:30, with expiry 24 hours after that.
        TargetTime      = DateTime.UtcNow + TimeSpan.FromMinutes(config.DelayMinutes);
        ExpireTime      = TargetTime + TimeSpan.FromDays(1);

        Notif = new Notif
        {
            CreationTime    = CreationTime,
            TargetTime      = TargetTime,
            Title           = config.Title,
            Subtitle        = config.Subtitle,
            TitleAndSub     = config.TitleAndSub,
            ForcedID        = ForcedNotifID,
        };
        // A config without a reward leaves Reward null, since DeepCopy is called only when there
        // is a list.
        Reward = config.Reward != null ? config.Reward.DeepCopy() : null;

        Notif.Fire();
        return this;
    }
}
