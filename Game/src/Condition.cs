using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A rule that says whether something (an event, a notification) applies now. Local time.
/// </summary>
public abstract class Condition
{
    /// <summary>
    /// True when every condition holds; no conditions (empty or null) means always.
    /// </summary>
    public static bool AreConditionsValid(List<Condition> conditions)
    {
        return conditions == null || conditions.All(c => c.IsValid());
    }

    public abstract bool IsValid();
}

/// <summary>
/// Holds from StartDate up to, not including, EndDate.
/// </summary>
public class DateRangeCondition : Condition
{
    public DateRangeCondition(DateTime startDate, DateTime endDate)
    {
        StartDate = startDate;
        EndDate = endDate;
    }

    public DateTime StartDate { get; private set; }
    public DateTime EndDate { get; private set; }

    public override bool IsValid()
    {
        DateTime now = DateTime.Now;
        return StartDate <= now && now < EndDate;
    }
}

/// <summary>
/// Holds on the given weekdays.
/// </summary>
public class DayOfTheWeekCondition : Condition
{
    public DayOfTheWeekCondition(params DayOfWeek[] days)
    {
        Days = new List<DayOfWeek>(days);
    }

    public List<DayOfWeek> Days { get; private set; }

    public override bool IsValid()
    {
        return Days.Contains(DateTime.Now.DayOfWeek);
    }

    /// <summary>
    /// Midnight of the first day on or after from's day whose weekday is allowed; DateTime.MaxValue
    /// when no weekday is.
    /// </summary>
    public DateTime GetNextValidDate(DateTime from)
    {
        for (int i = 0; i < 7; i++)
        {
            DateTime day = from.Date.AddDays(i);
            if (Days.Contains(day.DayOfWeek))
            {
                return day;
            }
        }
        return DateTime.MaxValue;
    }
}
