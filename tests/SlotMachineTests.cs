/*
 * Tests a single-line slot machine through xUnit. Each test builds a machine with the statically
 * imported helpers, often changing its config in a lambda first, then spins it with a seed, a user
 * or options. It then checks the spin result, the user's credits, experience and resources, or the
 * machine's own reports. Global settings live in GameConfig.Instance, which the constructor
 * replaces for every test, so jackpot, bet and experience settings written by one test never reach
 * another. Tests whose outcome depends on random rolls loop over several seeds and assert what
 * must hold for each.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Engine;
using Xunit;
using static TestMachines;

public class SlotMachineTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so this runs before every test.
    /// </summary>
    public SlotMachineTests()
    {
        // Tests write jackpot configs, bets and the NoExpOnSpin flag into this shared instance, so
        // it must start fresh each time.
        GameConfig.Instance = new GameConfig();
    }

    /// <summary>
    /// Each row pairs a change that breaks an otherwise valid config with a piece of the message
    /// that building the machine must throw.
    /// </summary>
    public static IEnumerable<object[]> BrokenConfigs()
    {
        Symbol lemon = new Symbol { Name = "Lemon" };
        // A lambda has no type of its own and can't be stored straight into an object[]. Passing
        // it through this identity function types it as Action<SingleLineSlotConfig> first.
        Func<Action<SingleLineSlotConfig>, Action<SingleLineSlotConfig>> c = a => a;
        // Together the two sevens payouts claim more than the whole.
        yield return new object[] { c(x => x.LinePayouts.AddRange(new[] { Sevens(0.7), Sevens(0.4) })), "Payouts and losses exceed 100%" };
        // The lemon is a new symbol that is never added to the config or its layout, so no stop
        // can show it for a standard hit.
        yield return new object[] { c(x => x.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 0.1, StandardHit = 1, Payout = new ScatterPayout { Symbols = { lemon }, Count = 3 } })), "match standard hit payout" };
        // A line of three wilds is asked to hit as a standard win.
        yield return new object[] { c(x => x.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 0.1, StandardHit = 1, Payout = Line(Wild, Wild, Wild) })), "match a standard hit for" };
        // The same unreachable lemon scatter, this time asked to win with a wild.
        yield return new object[] { c(x => x.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 0.1, Payout = new ScatterPayout { Symbols = { lemon }, Count = 3 }, WildChances = { new WildPayout { Multiplier = 2, Chance = 1 } } })), "match wild hit payouts" };
        // Wilds in this layout give x2, x4 or x8 (see the bucket summary test), so no line can
        // come out at x3.
        yield return new object[] { c(x => x.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 0.1, Payout = Line(Seven, Seven, Seven), WildChances = { new WildPayout { Multiplier = 3, Chance = 1 } } })), "to get a wild x3" };
        // All seven shift weights are zero, so a mystery wild has no shifted stop it could land
        // on.
        yield return new object[] { c(x => x.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 0.1, Payout = Line(Seven, Seven, Seven), ShiftBuckets = new double[7], WildChances = { new WildPayout { Multiplier = 2, Chance = 1, MysteryChance = 0.5 } } })), "but no stops were possible" };
        yield return new object[] { c(x => x.LinePayouts.Add(Sevens(0.1, 0.5))), "does not add up to 100%" };
        // The scatter lists a symbol but no count.
        yield return new object[] { c(x => x.LossConfigs = new List<SingleLineLossConfig> { Loss(SingleLineLossConfig.PatternType.Default, new ScatterPayout { Symbols = { Bonus } }, 0.1) }), "match a LOSS for" };
        // Only lines with a wild on the first reel match, and those go to the wild buckets.
        yield return new object[] { c(x => x.LossConfigs = new List<SingleLineLossConfig> { new SingleLineLossConfig { Payout = Line(Wild), LossChance = 0.1, NoWild = 0.5, WildChances = { new WildPayout { Multiplier = 2, Chance = 0.5 } } } }), "no wild LOSS" };
        // As with payouts, no loss line can carry a wild at x3.
        yield return new object[] { c(x => x.LossConfigs = new List<SingleLineLossConfig> { new SingleLineLossConfig { Payout = Line(Seven), LossChance = 0.1, WildChances = { new WildPayout { Multiplier = 3, Chance = 1 } } } }), "with a wild x3" };
        // The loss pattern has no symbols and takes half of all spins.
        yield return new object[] { c(x => x.LossConfigs = new List<SingleLineLossConfig> { Loss(SingleLineLossConfig.PatternType.Default, Line(), 0.5) }), "no room for random utter loss" };
        // 7 lies outside the named PatternType values.
        yield return new object[] { c(x => x.LossConfigs = new List<SingleLineLossConfig> { Loss((SingleLineLossConfig.PatternType)7, Line(Seven)) }), "Unknown Loss behavior" };
    }

    /// <summary>
    /// ThrowsAny also accepts exception types derived from Exception, so only the message fragment
    /// tells the configs apart.
    /// </summary>
    [Theory]
    [MemberData(nameof(BrokenConfigs))]
    public void EachBrokenConfigIsRefusedWithItsReason(Action<SingleLineSlotConfig> breakIt, string reason)
    {
        Exception error = Assert.ThrowsAny<Exception>(() => Machine(breakIt));
        Assert.Contains(reason, error.Message);
    }

    [Fact]
    public void UtterLossTakesTheBetAndGivesExperienceOnly()
    {
        SingleLineSlotMachine machine = Machine();
        // A bet multiplier of 2 doubles the base bet of 10, which gives the 20 checked below.
        User user = new User { Credits = 1000, BetMultiplier = 2 };
        user.Level.ExpSpinMultiplier = 3;

        // The experience multiplier of 0.5 is below 1.
        Spin spin = Spin(machine, user: user, options: new SpinOptions { ExpMultiplier = 0.5 });

        Assert.Empty(spin.Result.Winnings);
        Assert.Null(spin.Result.HypeHint);
        Assert.Equal(20, spin.BetAmount);
        // The spin cost is recorded as a negative count of the bet taken.
        Assert.Equal(-20, spin.Result.SpinCost.Count);
        Assert.Equal(980, user.Credits);
        // The experience multiplier is raised to 1, so 3 × 20.
        Assert.Equal(60, user.Exp);
        Assert.Equal(3, spin.Result.MachineSymbols.Count);
        // An utter loss shifts none of the three reels.
        Assert.Equal(new[] { 0, 0, 0 }, spin.Result.PositionShifts);
    }

    [Fact]
    public void NoExpOnSpinGivesNoExperience()
    {
        // Set on the fresh config that the constructor installed.
        GameConfig.Instance.ManagedGameConfig.NoExpOnSpin = true;
        User user = new User { Credits = 1000 };
        Spin(Machine(), user: user);
        Assert.Equal(0, user.Exp);
    }

    [Fact]
    public void StandardWinIsCreditedWithItsLine()
    {
        User user = new User { Credits = 1000 };
        Spin spin = Spin(Machine(c => c.LinePayouts.Add(Sevens())), user: user);

        WinningLine win = Assert.IsType<WinningLine>(Assert.Single(spin.Result.Winnings));
        Assert.Equal(1, win.Multiplier);
        Assert.All(Payline(spin.Result), s => Assert.Equal("Seven", s.Name));
        Assert.Equal(3, win.Symbols.Count);
        // 1000 - 10 bet + 100 payout.
        Assert.Equal(1090, user.Credits);
        // The hype hint refers to the same payout object as the win, not to a copy.
        Assert.Same(win.Payout, spin.Result.HypeHint.Payout);
    }

    [Fact]
    public void WildWinPaysTimesItsMultiplier()
    {
        User user = new User { Credits = 1000 };
        Spin spin = Spin(Machine(c => c.LinePayouts.Add(new SingleLinePayoutConfig
        {
            OverallHit = 1,
            Payout = Line(Seven, Seven, Seven),
            WildChances = { new WildPayout { Multiplier = 4, Chance = 1 } },
        })), user: user);

        Winning win = Assert.Single(spin.Result.Winnings);
        Assert.Equal(4, win.Multiplier);
        // A multiplier of 4 takes two wilds, since each wild doubles (see the bucket summary
        // test).
        Assert.Equal(2, Payline(spin.Result).Count(s => s.IsWild()));
        // The 100 payout times 4, less the 10 bet.
        Assert.Equal(1000 - 10 + 400, user.Credits);
    }

    [Fact]
    public void FixedPayoutIgnoresTheMultiplier()
    {
        User user = new User { Credits = 1000 };
        Spin(Machine(c =>
        {
            c.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 1, Payout = Line(Seven, Seven, Seven), WildChances = { new WildPayout { Multiplier = 2, Chance = 1 } } });
            // Marks the sevens payout added just above, the only one in the list.
            c.LinePayouts[0].Payout.FixedPayout = true;
        }), user: user);
        // The wild doubles nothing here: the credit is the plain 100 less the bet.
        Assert.Equal(1000 - 10 + 100, user.Credits);
    }

    /// <summary>
    /// The win multiplier is one more than the replay count, so 2 replays give x3. With no replays
    /// the result reports -1 and the win stays at x1.
    /// </summary>
    [Theory]
    [InlineData(2, 2, 3)]
    [InlineData(0, -1, 1)]
    public void ReplayMultipliesTheWin(int replays, int reported, double multiplier)
    {
        Spin spin = Spin(Machine(c =>
        {
            c.LinePayouts.Add(Sevens());
            c.LinePayouts[0].ReplayChances.Add(new ReplayPayout { Chance = 1, ReplayCount = replays });
        }));

        Assert.Equal(reported, spin.Result.ReplayCount);
        Assert.Equal(multiplier, spin.Result.Winnings[0].Multiplier);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MysteryWildRevealsWhatItBecame(bool cloned)
    {
        // The mystery symbol is added to the config and placed on the middle reel at stop 2.
        Symbol mystery = new Symbol { Name = "Mystery", Mystery = true };
        SingleLineSlotMachine machine = Machine(c =>
        {
            c.Symbols.Add(mystery);
            c.Layout[1][2] = new WeightedSymbol { Symbol = mystery };
            // The substitutes are named by string and map onto the config's symbols.
            c.MysterySymbolConfigs = new List<MysterySymbolConfig> { new MysterySymbolConfig { SymbolName = "Mystery", Substitutes = { "Bar", "Seven" } } };
            c.LinePayouts.Add(new SingleLinePayoutConfig
            {
                OverallHit = 1,
                Payout = Line(Seven, Seven, Seven),
                WildChances = { new WildPayout { Multiplier = 1, Chance = 1, MysteryChance = 1 } },
            });
        });
        // The cloned case shows that a clone keeps the layout and the mystery settings.
        Spin spin = Spin(cloned ? machine.Clone() : machine);

        // The payline keeps showing the mystery symbol itself, while the reveal shows what it
        // turned into.
        Assert.Equal("Mystery", Payline(spin.Result)[1].Name);
        // The reveal is one of the lines the mystery symbol can become.
        List<string> reveal = spin.Result.MysteryReveal.ActualResults.Select(s => s.Name).ToList();
        // Reel 0 always reveals Seven, because the winning line needs it there.
        Assert.Equal("Seven", reveal[0]);
        Assert.Contains(reveal[1], new[] { "Bar", "Seven" });
    }

    [Fact]
    public void ScatterWinCreditsItsResourceWithTheCells()
    {
        User user = new User { Credits = 1000 };
        Spin spin = Spin(Machine(c => c.LinePayouts.Add(new SingleLinePayoutConfig
        {
            OverallHit = 1,
            StandardHit = 1,
            Payout = new ScatterPayout { Symbols = { Bonus }, Count = 3, Amount = 5, RewardType = "Bonus" },
        })), user: user);

        // A scatter win counts cells anywhere in the window, not just on the payline.
        WinningScatter win = Assert.IsType<WinningScatter>(Assert.Single(spin.Result.Winnings));
        Assert.Equal(win.Symbols.Count, win.Matches.Count);
        Assert.True(win.Matches.Count >= 3);
        // Each match is a (reel, row) index into MachineSymbols.
        Assert.All(win.Matches, p => Assert.Equal("Bonus", spin.Result.MachineSymbols[p.x][p.y].Name));
        // The scatter pays its Amount of 5 into the named resource, scaled by the win multiplier.
        Assert.Equal(5 * win.Multiplier, user.Resources["Bonus"]);
        // Only the bet leaves the credits, since the scatter pays in Bonus, not credits.
        Assert.Equal(990, user.Credits);
    }

    [Fact]
    public void UnorderedLineWinReportsTheMatchingSymbols()
    {
        Spin spin = Spin(Machine(c =>
        {
            UnorderedLinePayout payout = new UnorderedLinePayout { Count = 3, Amount = 20, Symbols = { Cherries, Bar, Seven } };
            c.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 1, StandardHit = 1, Payout = payout });
        }));

        WinningLine win = Assert.IsType<WinningLine>(Assert.Single(spin.Result.Winnings));
        // The three symbols may sit in any order, so the names are sorted before they are
        // compared.
        Assert.Equal(new[] { "Bar", "Cherries", "Seven" }, win.Symbols.Select(s => s.Symbol.Name).OrderBy(n => n));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LossComesWithOrWithoutAWildAsRolled(bool wild)
    {
        // Each seed rolls the loss line and the wild choice differently, and every seed must keep
        // the rule.
        for (int seed = 0; seed < 10; seed++)
        {
            Spin spin = Spin(Machine(c => c.LossConfigs = new List<SingleLineLossConfig>
            {
                new SingleLineLossConfig
                {
                    Payout = Line(Seven, Seven),
                    LossChance = 1,
                    NoWild = wild ? 0 : 1,
                    WildChances = { new WildPayout { Multiplier = 2, Chance = 1 } },
                },
            }), seed);

            List<Symbol> line = Payline(spin.Result);
            Assert.Empty(spin.Result.Winnings);
            // The single wild option is x2, which takes exactly one wild.
            Assert.Equal(wild ? 1 : 0, line.Count(s => s.IsWild()));
            // The two pattern reels hold their sevens, or a wild standing in for one.
            Assert.All(line.Take(2), s => Assert.True(s.IsWild() || s.Name == "Seven"));
        }
    }

    [Fact]
    public void NearHitHintNamesTheReelThatMissed()
    {
        // The reel that misses and the direction it misses in vary with the seed.
        for (int seed = 0; seed < 20; seed++)
        {
            Spin spin = Spin(Machine(c => c.LossConfigs = new List<SingleLineLossConfig> { Loss(SingleLineLossConfig.PatternType.NearHit, Line(Seven, Seven, Seven)) }), seed);

            // A near-hit loss pays nothing but leaves a hint naming the reel that missed.
            NearHitHint hint = spin.Result.HypeHint.NearHit;
            Assert.Empty(spin.Result.Winnings);
            // The reel moved one stop down (its row above the payline) or up (its row below).
            Symbol missed = spin.Result.MachineSymbols[hint.ReelIndex][hint.Downward ? 0 : 2];
            Assert.True(missed.Name == "Seven" || missed.IsWild());
        }
    }

    [Fact]
    public void ScatterNearHitHintPointsWhereTheMissingScatterIs()
    {
        // Set once some seed yields an upward miss, so that both directions are covered.
        bool sawUpward = false;
        for (int seed = 0; seed < 40; seed++)
        {
            SingleLineSlotMachine machine = Machine(c =>
            {
                // OverallHit 0 means this scatter never wins; it is only here to be the near-hit
                // pattern.
                c.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 0, StandardHit = 1, Payout = new ScatterPayout { Symbols = { Bonus }, Count = 3 } });
                c.LossConfigs = new List<SingleLineLossConfig> { Loss(SingleLineLossConfig.PatternType.NearHit, c.LinePayouts[0].Payout) };
            });
            Spin spin = Spin(machine, seed);

            NearHitHint hint = spin.Result.HypeHint.NearHit;
            // Final positions name the top row of each reel, so + 1 is the payline stop, and each
            // reel has 10 stops.
            int stop = (spin.Result.FinalPositions[hint.ReelIndex] + 1) % 10;
            // Moving the reel two stops brings the two stops beyond the window into view.
            int way = hint.Downward ? -1 : 1;
            // The bonus lies 2 or 3 stops away in the hinted direction, and the + 10 keeps the
            // index from going negative.
            Assert.Contains(new[] { 2, 3 }, d => machine.Config.Layout[hint.ReelIndex][(stop + way * d + 10) % 10].Symbol == Bonus);
            sawUpward |= !hint.Downward;
        }
        // Across 40 seeds, at least one upward miss must occur.
        Assert.True(sawUpward);
    }

    [Fact]
    public void AnticipationTeasesTheReelsLeftToStop()
    {
        Spin spin = Spin(Machine(c =>
        {
            c.LinePayouts.Add(Sevens());
            // Adds a second 3×3 payline beside the one in the config.
            c.Paylines.Add(new Payline(3, 3));
            // There are three kinds of anticipation: line, ordered line and set line.
            c.Anticipation = new List<Anticipation>
            {
                new LineAnticipation { Symbols = { Seven, Seven }, HitSound = "line" },
                new OrderedLineAnticipation { Symbols = { Seven, Seven, Seven }, HitSound = "never" },
                new SetLineAnticipation { Symbols = { Seven }, HitSound = "set" },
            };
        }));

        AnticipationResults a = spin.Result.AnticipationResults;
        // Each teased reel is listed together with the cell that set it off.
        Assert.Equal(new[] { 2, 1, 2 }, a.Reels);
        Assert.Equal(new[] { new Point2(0, 1), new Point2(1, 1), new Point2(0, 1) }, a.Symbols);
        // The set-line sound is the one reported, not "never".
        Assert.Equal("set", a.HitSound);
    }

    [Fact]
    public void DisabledCellsDoNotTease()
    {
        Spin spin = Spin(Machine(c =>
        {
            c.LinePayouts.Add(Sevens());
            Payline payline = new Payline(3, 3);
            // This switches off reel 0's payline cell, so the sevens there can't feed
            // anticipation.
            payline.DisabledMask[0].Rows[1] = true;
            c.Paylines.Add(payline);
            c.Anticipation = new List<Anticipation> { new OrderedLineAnticipation { Symbols = { Seven } } };
        }));

        // Only reel 1's seven is left, and it teases reel 2.
        Assert.Equal(new[] { new Point2(1, 1) }, spin.Result.AnticipationResults.Symbols);
        Assert.Equal(new[] { 2 }, spin.Result.AnticipationResults.Reels);
    }

    [Fact]
    public void ProgressiveJackpotIsPaidWhenEnabledAndRollsWin()
    {
        // The key matches the machine's name, as in the multi-scatter configs below. A WinChance
        // of 1 makes every spin win.
        GameConfig.Instance.ProgressiveJackpotConfigs["Test"] = new ProgressiveJackpotConfig { SeedAmount = 1000, Contribution = 0.5, WinChance = 1 };
        SingleLineSlotMachine machine = Machine();
        User user = new User { Credits = 1000 };

        Spin spin = Spin(machine, user: user, options: new SpinOptions { ProgressiveJackpotEnabled = true });

        WinningProgressiveJackpot jackpot = Assert.IsType<WinningProgressiveJackpot>(Assert.Single(spin.Result.Winnings));
        // The 1000 seed plus 0.5 × the 10 bet gives 1005, and the spin's own contribution is paid
        // out with it.
        Assert.Equal(1005, jackpot.Payout.Amount);
        Assert.Equal(1000 - 10 + 1005, user.Credits);
        // Once the jackpot is won, the pool falls back to its seed amount.
        Assert.Equal(1000, machine.jackpotMachine.Pool);
    }

    [Fact]
    public void ProgressiveJackpotPoolGrowsUntilWon()
    {
        // A WinChance of 0 means the pool only grows.
        GameConfig.Instance.ProgressiveJackpotConfigs["Test"] = new ProgressiveJackpotConfig { SeedAmount = 1000, Contribution = 0.5, WinChance = 0 };
        SingleLineSlotMachine machine = Machine();
        Spin(machine, options: new SpinOptions { ProgressiveJackpotEnabled = true });
        // A clone spins into the same pool.
        Spin spin = Spin(machine.Clone(), options: new SpinOptions { ProgressiveJackpotEnabled = true });

        Assert.Empty(spin.Result.Winnings);
        // Two spins of 10 at 0.5 each add 5 + 5 to the seed of 1000.
        Assert.Equal(1010, machine.jackpotMachine.Pool);
    }

    [Fact]
    public void ProgressiveJackpotEnabledWithoutAJackpotThrows()
    {
        // Enabling the jackpot on a machine with no jackpot config throws.
        Exception error = Assert.ThrowsAny<Exception>(() => Spin(Machine(), options: new SpinOptions { ProgressiveJackpotEnabled = true }));
        Assert.Contains("jackpotMachine is null", error.Message);
    }

    [Fact]
    public void MultiScatterJackpotPaysByTheScattersShowing()
    {
        // Only the config whose machine name matches this machine is used. Payouts map a count of
        // showing scatters to an amount.
        GameConfig.Instance.MultiScatterJackpotConfigs = new List<MultiScatterJackpotConfig>
        {
            new MultiScatterJackpotConfig { MachineName = "Other", SymbolName = "Seven", Payouts = { { 1, 1 } } },
            new MultiScatterJackpotConfig { MachineName = "Test", SymbolName = "Bonus", Payouts = { { 3, 500 }, { 99, 1 } } },
        };
        User user = new User { Credits = 1000 };
        // The scatter pays 0 itself, so any credit comes from the jackpot alone.
        Spin spin = Spin(Machine(c => c.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 1, StandardHit = 1, Payout = new ScatterPayout { Symbols = { Bonus }, Count = 3, Amount = 0 } })), user: user);

        Assert.True(spin.Result.MultiScatterJackpotResult.SymbolCount >= 3);
        // At least 3 bonuses but fewer than 99 select the 500 tier.
        Assert.Equal(500, Assert.Single(spin.Result.Winnings.OfType<WinningJackpot>()).Payout.Amount);
        // 1000 - 10 + 500.
        Assert.Equal(1000 - 10 + 500, user.Credits);
    }

    [Fact]
    public void MultiScatterJackpotNeedsItsCount()
    {
        // Four bonuses are needed, and a sevens win shows none.
        GameConfig.Instance.MultiScatterJackpotConfigs = new List<MultiScatterJackpotConfig> { new MultiScatterJackpotConfig { MachineName = "Test", SymbolName = "Bonus", Payouts = { { 4, 500 } } } };
        Spin spin = Spin(Machine(c => c.LinePayouts.Add(Sevens())));
        Assert.Null(spin.Result.MultiScatterJackpotResult);
        // Only the line win remains.
        Assert.Single(spin.Result.Winnings);
    }

    [Fact]
    public void BreakingChainsBreakOnTheWinningCells()
    {
        List<ISlotFeatureParams> features = new List<ISlotFeatureParams>
        {
            new BreakingChainsSlotFeatureParams { IsEnabled = true, Chains = new List<Point2> { new Point2(0, 1), new Point2(2, 1), new Point2(0, 0), new Point2(5, 5) } },
        };
        SingleLineSlotMachine machine = Machine(c => c.LinePayouts.Add(Sevens()), features);

        Spin(machine);

        // Only the chain off the payline is left, and the out-of-window one is gone.
        Assert.Equal(new[] { new Point2(0, 0) }, machine.GetFeature<BreakingChainsSlotFeature>().Layout.Chains);
    }

    [Fact]
    public void DisabledOrEmptyChainsAddNoFeature()
    {
        // Chains alone add no feature unless IsEnabled is set.
        Assert.Null(Machine(null, new List<ISlotFeatureParams> { new BreakingChainsSlotFeatureParams { Chains = new List<Point2> { new Point2(0, 0) } } }).GetFeature<BreakingChainsSlotFeature>());
        // Enabled, but the only chain lies outside the window, so no feature is added.
        Assert.Null(Machine(null, new List<ISlotFeatureParams> { new BreakingChainsSlotFeatureParams { IsEnabled = true, Chains = new List<Point2> { new Point2(3, 0) } } }).GetFeature<BreakingChainsSlotFeature>());
    }

    [Fact]
    public void GetWinningsForStopFindsThePayoutsOfAStop()
    {
        SingleLineSlotMachine machine = Machine(c => c.LinePayouts.Add(Sevens(0.5)));

        // The stops name the top row, so 9 puts stop 0 (Seven) and stop 6 (Wild) on the payline.
        Winning win = Assert.Single(machine.GetWinningsForStop(new List<int> { 9, 5, 9 }));
        // One wild on the payline makes x2.
        Assert.Equal(2, win.Multiplier);
        // Stop 0 on every reel puts none of the winning lines on the payline.
        Assert.Empty(machine.GetWinningsForStop(new List<int> { 0, 0, 0 }));
    }

    [Fact]
    public void BucketSummaryCountsTheCombinations()
    {
        SingleLineSlotMachine machine = Machine(c =>
        {
            c.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 0.2, StandardHit = 0.5, Payout = Line(Seven, Seven, Seven), WildChances = { new WildPayout { Multiplier = 2, Chance = 0.5 } } });
            c.LossConfigs = new List<SingleLineLossConfig> { Loss(SingleLineLossConfig.PatternType.Default, Line(Bar, Bar), 0.1) };
        });

        Dictionary<string, List<List<string>>> summary = machine.GetBucketSummary();

        // 1 + 3 + 3 + 1 = 8 sevens lines: one pure line, three with one wild (x2), three with two
        // (x4) and one with three (x8). The 20 % is the OverallHit.
        Assert.Equal(new[] { "Seven Seven Seven pays 100 Credits", "20.000000 %", "Zero = 1", "Wildx2 Zero = 3", "Wildx4 Zero = 3", "Wildx8 Zero = 1" }, summary["wins"][1]);
        // A bar or a wild on each of the first two reels, less the two lines that win as sevens.
        Assert.Equal(new[] { "Bar Bar pays 100 Credits", "10.000000 %", "Default", "38" }, summary["losses"][1]);
        // Lines with both a bonus and cherries (54) are never a result.
        Assert.Equal(new[] { "Utter Loss Count:", (1000 - 54 - 38 - 8).ToString() }, summary["utterloss"][0]);
    }

    [Fact]
    public void ResultsFileWritesEveryEntryWithItsShifts()
    {
        SingleLineSlotMachine machine = Machine(c =>
        {
            c.LinePayouts.Add(Sevens(0.5));
            // A seven on the third reel pulls the payline down onto it from the stop above.
            c.Layout[2][0] = new WeightedSymbol { Symbol = Seven, ShiftType = "+" };
            // Puts all of this payout's shift weight on bucket 1.
            c.LinePayouts[0].ShiftBuckets[1] = 1;
        });
        // A unique temporary directory keeps runs from overwriting each other's Results.dat.
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(dir);

        machine.GenerateResultsFile(dir);

        string[] lines = File.ReadAllLines(Path.Combine(dir, "Results.dat"));
        // Lines with both a bonus and cherries are never a result; 12 lines win.
        Assert.Equal(1000 - 54, lines.Length);
        // Entry 0 is an unshifted winning stop worth 100.
        Assert.Equal("0:250000000:111:0:0:0:0=100", lines[0]);
        // Entry 9 differs from entry 0 only by the 1 in its fifth field, where the shift toward
        // the "+" seven shows.
        Assert.Equal("9:250000000:111:0:1:0:0=100", lines[9]);
        // The losing half of the 1e9 weight is split evenly over the 934 lines that neither win
        // nor are excluded.
        Assert.Equal("1:" + Convert.ToInt32(0.5e9 / (1000 - 54 - 12)) + ":0:0:0:0:0", lines[1]);
    }

    [Fact]
    public void CloneSpinsToAWinWithTheSameFeatures()
    {
        List<ISlotFeatureParams> features = new List<ISlotFeatureParams> { new BreakingChainsSlotFeatureParams { IsEnabled = true, Chains = new List<Point2> { new Point2(1, 1) } } };
        // The chain at (1, 1) sits on the payline's middle cell.
        SingleLineSlotMachine clone = Machine(c => c.LinePayouts.Add(Sevens()), features).Clone();
        User user = new User { Credits = 1000 };

        Spin spin = Spin(clone, user: user);

        Assert.Single(spin.Result.Winnings);
        Assert.Equal(1090, user.Credits);
        // The clone's own feature copy is what the sevens win breaks.
        Assert.Empty(clone.GetFeature<BreakingChainsSlotFeature>().Layout.Chains);
    }

    [Fact]
    public void MachineAnswersBetsSpinsIdentityAndFeatures()
    {
        // The second bet unlocks at level 3.
        GameConfig.Instance.Bets.AddRange(new[] { new Bet { Amount = 1 }, new Bet { Amount = 5, MinLevel = 3 } });
        SingleLineSlotMachine plain = Machine();
        SingleLineSlotMachine own = Machine(c => c.Bets.Add(new Bet { Amount = 50, MinLevel = 2 }));

        // At level 1 the bet of 5 (MinLevel 3) is left out.
        Assert.Equal(new double[] { 1 }, plain.GetBetsForLevel(1).Select(b => b.Amount));
        Assert.Equal(new double[] { 1, 5 }, plain.GetBetsForLevel(3).Select(b => b.Amount));
        // Below the machine bet's MinLevel of 2, the global bets answer.
        Assert.Equal(new double[] { 1 }, own.GetBetsForLevel(1).Select(b => b.Amount));
        // From level 2 the machine's own list replaces the global one.
        Assert.Equal(new double[] { 50 }, own.GetBetsForLevel(2).Select(b => b.Amount));
        // A spin is allowed when credits exactly equal the bet, but not when they fall short by
        // 0.5.
        Assert.True(plain.CanSpin(10, new User { Credits = 10 }));
        Assert.False(plain.CanSpin(10.5, new User { Credits = 10 }));
        Assert.Equal("TestCategory", plain.GetMachineIdentifier());

        BreakingChainsSlotFeature feature = new BreakingChainsSlotFeature(new ChainLayout());
        // A null feature is ignored rather than stored.
        plain.AddFeature(null);
        Assert.Null(plain.GetFeature<BreakingChainsSlotFeature>());
        plain.AddFeature(feature);
        // The lookup by interface also finds the concrete feature.
        Assert.Same(feature, plain.GetFeature<ISlotFeature>());
    }

    [Fact]
    public void WheelSliceAndWinMessages()
    {
        // The slice text is the multiplier's ToString in the current culture.
        Assert.Equal(2.5.ToString(), new WheelPickerSlice { BetMultiplier = 2.5 }.GetText());

        List<string> messages = new List<string> { "Nice" };
        WinMessageConfig config = new WinMessageConfig(1, 2, messages);
        // The config keeps a copy of the list, so later additions to the caller's list don't reach
        // it.
        messages.Add("Later");
        Assert.Equal(new[] { "Nice" }, config.Messages);
    }
}
