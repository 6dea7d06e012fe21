/*
 * Builds one fixed three-reel test machine and the pieces tests put on it: payouts, losses,
 * deterministic spins and a payline reader. Config lays out the reels and symbols first and only
 * then runs the caller's setUp hook, so tests can add payouts and losses to a complete layout.
 * Spin seeds the random generator itself, so a given seed repeats the same outcome. The assembly
 * attribute makes tests run one at a time.
 */
using System;
using System.Collections.Generic;
using Engine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A three-reel machine of ten stops a reel, each reel: Seven, Blank, Bar, Blank, Cherries,
/// Blank, Wild (x2), Blank, Bonus, Blank. Tests add the payouts and losses they need.
/// </summary>
static class TestMachines
{
    public static readonly Symbol Seven = new Symbol { Name = "Seven" };
    public static readonly Symbol Bar = new Symbol { Name = "Bar" };
    public static readonly Symbol Cherries = new Symbol { Name = "Cherries" };
    public static readonly Symbol Blank = new Symbol { Name = "Blank" };
    public static readonly Symbol Wild = new Symbol { Name = "Wild", Wild = true, Multiplier = 2 };
    public static readonly Symbol Bonus = new Symbol { Name = "Bonus" };

    public static SingleLineSlotConfig Config(Action<SingleLineSlotConfig> setUp = null)
    {
        SingleLineSlotConfig config = new SingleLineSlotConfig { Name = "Test", MachineCategory = "TestCategory" };
        // Each reel gets its own new layout object, but all three use the same stop order.
        for (int i = 0; i < 3; i++)
        {
            WeightedReelLayout reel = new WeightedReelLayout();
            // Half the stops are Blank (indices 1, 3, 5, 7, 9), and Wild sits at index 6.
            foreach (Symbol s in new[] { Seven, Blank, Bar, Blank, Cherries, Blank, Wild, Blank, Bonus, Blank })
            {
                reel.Add(new WeightedSymbol { Symbol = s });
            }
            config.Layout.Add(reel);
        }
        config.Symbols.AddRange(new[] { Seven, Bar, Cherries, Blank, Wild, Bonus });
        // The hook runs last, so it sees the full layout and symbol list.
        if (setUp != null) setUp(config);
        return config;
    }

    public static SingleLineSlotMachine Machine(Action<SingleLineSlotConfig> setUp = null, List<ISlotFeatureParams> features = null)
    {
        return new SingleLineSlotMachine(Config(setUp), features);
    }

    public static LinePayout Line(params Symbol[] symbols)
    {
        // Count follows the number of symbols passed, so Line(Seven, Seven, Seven) gives Count 3,
        // while Amount is always 100.
        LinePayout payout = new LinePayout { Count = symbols.Length, Amount = 100 };
        payout.Symbols.AddRange(symbols);
        return payout;
    }

    /// <summary>
    /// Three sevens, paying 100 credits, as the only outcome besides utter losses.
    /// </summary>
    public static SingleLinePayoutConfig Sevens(double overallHit = 1, double standardHit = 1)
    {
        return new SingleLinePayoutConfig { OverallHit = overallHit, StandardHit = standardHit, Payout = Line(Seven, Seven, Seven) };
    }

    public static SingleLineLossConfig Loss(SingleLineLossConfig.PatternType type, Payout pattern, double chance = 1)
    {
        return new SingleLineLossConfig { OptionalPatternType = type, Payout = pattern, LossChance = chance };
    }

    /// <summary>
    /// The symbols of the middle row, the payline.
    /// </summary>
    public static List<Symbol> Payline(SpinResult result)
    {
        List<Symbol> line = new List<Symbol>();
        // Index 1 is taken as the middle row.
        foreach (ReelSymbols reel in result.MachineSymbols) line.Add(reel[1]);
        return line;
    }

    public static Spin Spin(SingleLineSlotMachine machine, int seed = 1, User user = null, SpinOptions options = null)
    {
        options = options ?? new SpinOptions();
        // The PRNG is replaced even when the caller passes options, and that options object is
        // changed in place.
        options.PRNG = new PRNG(seed);
        // Each spin bets 10, and a new user starts with 1000 credits.
        return machine.Spin(10, user ?? new User { Credits = 1000 }, options);
    }
}
