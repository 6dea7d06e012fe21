using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Analytics: writes every event and heartbeat amount to the log.
/// </summary>
public class StatsManager
{
    static StatsManager instance;
    public static StatsManager Instance
    {
        get { return instance ?? (instance = new StatsManager()); }
    }

    /// <summary>
    /// Each event is written at once, so flush asks for nothing more here.
    /// </summary>
    public void LogEvent(string name, Dictionary<string, object> props, bool flush = false)
    {
        string text = props == null ? string.Empty : string.Join(", ", props.Select(p => p.Key + "=" + p.Value));
        Debug.Log("Stats event " + name + " {" + text + "}");
    }

    /// <summary>
    /// Writes the amount for this category (e.g. "Inflow") and source.
    /// </summary>
    public void AppendHeartbeatStatsData(string category, string source, double amount)
    {
        Debug.Log("Stats heartbeat " + category + " " + source + " " + amount);
    }
}
