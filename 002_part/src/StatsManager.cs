using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Analytics: keeps every logged event and the heartbeat totals.
/// </summary>
public class StatsManager
{
    static StatsManager instance;
    public static StatsManager Instance
    {
        get { return instance ?? (instance = new StatsManager()); }
    }

    private readonly Dictionary<(string, string), double> heartbeatTotals = new Dictionary<(string, string), double>();

    private StatsManager()
    {
        Events = new List<KeyValuePair<string, Dictionary<string, object>>>();
    }

    /// <summary>
    /// Every logged event with its properties, oldest first.
    /// </summary>
    public List<KeyValuePair<string, Dictionary<string, object>>> Events { get; private set; }

    /// <summary>
    /// Each event is written at once, so flush asks for nothing more here.
    /// </summary>
    public void LogEvent(string name, Dictionary<string, object> props, bool flush = false)
    {
        Events.Add(new KeyValuePair<string, Dictionary<string, object>>(name, props));
        string text = props == null ? string.Empty : string.Join(", ", props.Select(p => p.Key + "=" + p.Value));
        Debug.Log("Stats event " + name + " {" + text + "}");
    }

    /// <summary>
    /// Adds the amount to the total for this category (e.g. "Inflow") and source.
    /// </summary>
    public void AppendHeartbeatStatsData(string category, string source, double amount)
    {
        var key = (category, source);
        double total;
        heartbeatTotals.TryGetValue(key, out total);
        heartbeatTotals[key] = total + amount;
    }

    public double GetHeartbeatTotal(string category, string source)
    {
        double total;
        heartbeatTotals.TryGetValue((category, source), out total);
        return total;
    }
}
