using System.Collections.Generic;
using Engine;

/// <summary>
/// A notification the game schedules when its trigger fires and its conditions hold.
/// </summary>
public class NotificationConfig
{
    public string Name { get; set; }
    public int ForcedID { get; set; }
    public string Title { get; set; }
    public string Subtitle { get; set; }
    public string TitleAndSub { get; set; }

    /// <summary>
    /// Minutes from the trigger to the notification.
    /// </summary>
    public double DelayMinutes { get; set; }
    public List<Resource> Reward { get; set; }
    public Trigger Trigger { get; set; }
    public List<Condition> Conditions { get; set; }
}

/// <summary>
/// A game happening a notification can wait for, known by name.
/// </summary>
public class Trigger
{
    public Trigger(string name)
    {
        Name = name;
    }

    public string Name { get; private set; }

    public virtual bool IsValid(TriggerParams triggerParams)
    {
        return triggerParams != null && triggerParams.Name == Name;
    }
}

/// <summary>
/// What happened, handed to the triggers to match.
/// </summary>
public class TriggerParams
{
    public TriggerParams(string name)
    {
        Name = name;
    }

    public string Name { get; private set; }
}
