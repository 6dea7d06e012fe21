/*
 * Holds one event's display data, its conditions and its modifiers, and works out when the event
 * next starts. GetNextStartDate answers from the first date-range or day-of-week condition in list
 * order and skips every other kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEvent
{
    public GameEvent(string key, string imageURL, Color fontColor, string comingSoon, string notifTitle, string notifSubtitle, List<Condition> conditions, List<Modifier> modifiers)
    {
        Key = key;
        ImageURL = imageURL;
        FontColor = fontColor;
        ComingSoon = comingSoon;
        StartNotifTitle = notifTitle;
        StartNotifSubtitle = notifSubtitle;
        Conditions = conditions;
        Modifiers = modifiers;
    }

    public string Key { get; private set; }
    public string ImageURL { get; private set; }
    public Color FontColor { get; private set; }
    public string ComingSoon { get; private set; }
    public string StartNotifTitle { get; private set; }
    public string StartNotifSubtitle { get; private set; }
    public List<Condition> Conditions { get; private set; }
    public List<Modifier> Modifiers { get; private set; }

    public string GetDialogSeenKey()
    {
        // For Key "X" this gives "Event_X_DialogSeen", one key per event.
        return string.Format("Event_{0}_DialogSeen", Key);
    }

    public DateTime GetNextStartDate()
    {
        foreach (var condition in Conditions)
        {
            if (!(condition is DateRangeCondition) && !(condition is DayOfTheWeekCondition))
            {
                continue;
            }

            // A date range returns its StartDate even if that is already past; a day-of-week
            // condition asks for its next valid date from now.
            if (condition is DateRangeCondition)
            {
                var cond = condition as DateRangeCondition;
                return cond.StartDate;
            }
            else if (condition is DayOfTheWeekCondition)
            {
                var cond = condition as DayOfTheWeekCondition;
                return cond.GetNextValidDate(DateTime.Now);
            }
        }

        // With no date-based condition the event counts as starting now.
        return DateTime.Now;
    }
}
