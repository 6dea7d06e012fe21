using System.Collections.Generic;
using Engine;
using Newtonsoft.Json;

/// <summary>
/// Which economy the player is in; it picks the VIP table (see PlatformConstants.GetConfig).
/// </summary>
public enum DDEconStatus
{
    Off,
    On,
    Overhaul
}

/// <summary>
/// Holds the player and saves it to every PlatformConstants.Persistence entry.
/// </summary>
public class UserManager
{
    private const string DDEconExperiment = "DDEcon";

    static UserManager instance;
    public static UserManager Instance
    {
        get { return instance ?? (instance = new UserManager()); }
    }

    private readonly Dictionary<string, int> experimentOverrides = new Dictionary<string, int>();

    private UserManager()
    {
        User = new User { Credits = PlatformConstants.StartingCredits };
    }

    public User User { get; private set; }

    /// <summary>
    /// Writes the user out to every persistence.
    /// </summary>
    public void Save(bool force)
    {
        string json = JsonConvert.SerializeObject(User);
        foreach (var persistence in PlatformConstants.Persistence)
        {
            persistence.Save(json);
        }
    }

    /// <summary>
    /// Forces an A/B experiment to the given value, e.g. from a deep link.
    /// </summary>
    public void SetExperimentOverrideAdmin(string name, int value)
    {
        experimentOverrides[name] = value;
    }

    /// <summary>
    /// The forced value of the experiment, 0 when none was set.
    /// </summary>
    public int GetExperimentOverride(string name)
    {
        int value;
        experimentOverrides.TryGetValue(name, out value);
        return value;
    }

    public DDEconStatus GetDDEconStatus()
    {
        return (DDEconStatus)GetExperimentOverride(DDEconExperiment);
    }
}
