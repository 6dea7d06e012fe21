/*
 * Defines the effects an event applies and builds them from parsed config. ActiveModifiers reads
 * the manager's ActiveEvent on every access, so the result follows the conditions at call time,
 * and GetActive returns the first modifier of the asked subclass or null. ParseModifiers maps each
 * entry's "Type" string to a subclass through its ConfigKey constant. Machine lists arrive as
 * comma-separated strings and are split and trimmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Modifier
{
    public static List<Modifier> ActiveModifiers
    {
        get
        {
            // Hands back the active event's own list, so edits to it change that event; with no
            // active event a new empty list is returned each time.
            return GameEventManager.Instance.ActiveEvent != null ? GameEventManager.Instance.ActiveEvent.Modifiers : new List<Modifier>();
        }
    }

    public static T GetActive<T>() where T : Modifier
    {
        return ActiveModifiers.OfType<T>().FirstOrDefault();
    }

    public static List<Modifier> ParseModifiers(List<object> config)
    {
        var modifiers = new List<Modifier>();

        foreach (var obj in config)
        {
            // Each entry must be a Dictionary<string, object> with a "Type" key, or the lookup
            // throws.
            var dict = obj as Dictionary<string, object>;
            switch (dict["Type"] as string)
            {
                case BonusXPModifier.ConfigKey:
                    modifiers.Add(new BonusXPModifier(dict["Machines"] as string, Convert.ToDouble(dict["XPMultiplier"])));
                    break;

                case UnlockMachinesModifier.ConfigKey:
                    modifiers.Add(new UnlockMachinesModifier(dict["Machines"] as string));
                    break;

                case PurchaseDialogModifier.ConfigKey:
                    modifiers.Add(new PurchaseDialogModifier(dict["Action"] as string));
                    break;

                case HourlyBonusModifier.ConfigKey:

                    // Missing multipliers default to 1.0: an entry with only CreditsMultiplier 2
                    // gives cooldown 1.0 and credits 2.0.
                    modifiers.Add(new HourlyBonusModifier(
                        dict.ContainsKey("CooldownMultiplier") ? Convert.ToDouble(dict["CooldownMultiplier"]) : 1.0,
                        dict.ContainsKey("CreditsMultiplier") ? Convert.ToDouble(dict["CreditsMultiplier"]) : 1.0
                    ));
                    break;
                default:
                    // Unknown types are logged and skipped, and parsing goes on with the next
                    // entry.
                    Debug.LogError("Type not recognized: " + dict["Type"]);
                    break;
            }
        }

        return modifiers;
    }
}

public class BonusXPModifier : Modifier
{
    public const string ConfigKey = "BonusXP";

    public string[] Machines;
    public double XPMultiplier;

    public BonusXPModifier(string machineList, double xpMultiplier)
    {
        // For "A, B ,C" this gives A, B and C; an empty string gives one empty name.
        Machines = machineList.Split(',');
        for (int i = 0; i < Machines.Length; i++) Machines[i] = Machines[i].Trim();
        XPMultiplier = xpMultiplier;
    }
}

public class UnlockMachinesModifier : Modifier
{
    public const string ConfigKey = "UnlockMachines";

    public string[] Machines;

    public UnlockMachinesModifier(string machineList)
    {
        Machines = machineList.Split(',');
        for (int i = 0; i < Machines.Length; i++) Machines[i] = Machines[i].Trim();
    }
}

public class PurchaseDialogModifier : Modifier
{
    public const string ConfigKey = "PurchaseDialog";

    public string Action = string.Empty;

    public PurchaseDialogModifier(string action)
    {
        Action = action;
    }
}

public class HourlyBonusModifier : Modifier
{
    public const string ConfigKey = "HourlyBonus";

    public double CooldownMultiplier;
    public double CreditsMultiplier;

    public HourlyBonusModifier(double cooldownMultiplier, double creditsMultiplier)
    {
        CooldownMultiplier = cooldownMultiplier;
        CreditsMultiplier = creditsMultiplier;
    }
}
