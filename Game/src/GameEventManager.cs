/*
 * Keeps a list of game events behind a shared instance created on first access, and answers which
 * event is running, which comes next and how long the running one has left. ActiveEvent is the
 * first event in list order that Condition.AreConditionsValid accepts, and NextEvent is the first
 * that WillBeEligible accepts. Remaining time is the first DateRangeCondition's EndDate minus the
 * local clock, and FormatRemainingTime turns it into text. ResetEvents swaps in a new list, so
 * anything still holding the old Events list keeps the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class GameEventManager
{
    public GameEventManager()
    {
        Events = new List<GameEvent>();
    }

    #region Singleton
    protected static GameEventManager instance = null;

    public static GameEventManager Instance
    {
        get 
        {
            return instance ?? (instance = new GameEventManager()); 
        }
    }
    #endregion

    #region Properties

    public List<GameEvent> Events { get; private set; }

    public GameEvent ActiveEvent
    {
        get
        {
            return Events.FirstOrDefault(p => IsEligible(p));
        }
    }

    public GameEvent NextEvent
    {
        get
        {
            return Events.FirstOrDefault(p => WillBeEligible(p));
        }
    }
    #endregion

    #region Public Methods

    public void ResetEvents()
    {
        Events = new List<GameEvent>();
    }

    public string FormatRemainingTime(GameEvent ev)
    {
        // An ineligible event gives "N/A", while an eligible one without a date range gives an
        // empty string, since its remaining time is zero.
        if (!IsEligible(ev)) return "N/A";

        var timeSpan = CalculateTimeRemaining(ev);

        if (timeSpan.TotalSeconds <= 0)
        {
            return string.Empty;
        }

        // Only more than one full day shows days: 1.5 days gives "1 Day Remaining", while exactly
        // 24 hours falls through to "24:00:00 Remaining".
        if (timeSpan.TotalDays > 1)
        {
            var days = Math.Floor(timeSpan.TotalDays);
            var day = days == 1 ? "Day" : "Days";
            return string.Format("{0} {1} Remaining", days, day);
        }
        else if (timeSpan.TotalHours > 1)
        {
            return string.Format("{0}:{1:00}:{2:00} Remaining", (int)Math.Floor(timeSpan.TotalHours), timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            // Under an hour shows minutes and seconds, e.g. 5 min 7 s gives "05:07 Remaining";
            // exactly one hour gives "60:00 Remaining".
            return string.Format("{0:00}:{1:00} Remaining", (int)Math.Floor(timeSpan.TotalMinutes), timeSpan.Seconds);
        }
    }

    public TimeSpan CalculateTimeRemaining(GameEvent ev)
    {
        if (!IsEligible(ev)) return TimeSpan.Zero;

        var dateRange = ev.Conditions.OfType<DateRangeCondition>().FirstOrDefault();
        if (dateRange == null)
        {
            return TimeSpan.Zero;
        }

        return dateRange.EndDate - DateTime.Now;
    }

    public bool IsEligible(GameEvent ev)
    {
        if (!Condition.AreConditionsValid(ev.Conditions)) return false;
        return true;
    }

    /// <summary>
    /// Non-date conditions must already hold, every date range must start in the future and every
    /// day-of-week condition must be false now; an event with no conditions passes.
    /// </summary>
    public bool WillBeEligible(GameEvent ev)
    {
        foreach (var cond in ev.Conditions)
        {
            if (!(cond is DateRangeCondition) && !(cond is DayOfTheWeekCondition))
            {
                if (!cond.IsValid())
                {
                    return false;
                }

                continue;
            }

            if (cond is DateRangeCondition)
            {
                var range = cond as DateRangeCondition;
                if (range.StartDate <= DateTime.Now)
                {
                    return false;
                }
            }
            else if(cond is DayOfTheWeekCondition)
            {
                var range = cond as DayOfTheWeekCondition;
                if(range.IsValid())
                {
                    return false;
                }
            }
        }

        return true;
    }
    #endregion
}
