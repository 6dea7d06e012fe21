using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Engine
{
    /// <summary>
    /// Base class for slot machines with only 1 payline
    /// </summary>
    public class SingleLineSlotMachine : ISlotMachine
    {
        #region Members

        private SingleLineSlotConfig LocalConfig;
        public Dictionary<int, Dictionary<int, List<PaylineSymbols>>> MysteryPossibilities = new Dictionary<int, Dictionary<int, List<PaylineSymbols>>>();

        #endregion // /Members

        #region Construction

        /// <summary>
        /// Private constructor so we cant instantiate this directly, we must have a config
        /// </summary>
        private SingleLineSlotMachine()
        {
        }

        /// <summary>
        /// Conctructor that makes a machine from a slot config
        /// </summary>
        public SingleLineSlotMachine(SingleLineSlotConfig config, List<ISlotFeatureParams> featureParams = null)
        {
            LocalConfig = config;
            Features = new List<ISlotFeature>();
            
            if (featureParams != null)
            {
                // Only BreakingChains parameters are used here. The layout is copied so the
                // feature has its own layout object.
                BreakingChainsSlotFeatureParams bcParams = featureParams.FirstOrDefault(p => p is BreakingChainsSlotFeatureParams) as BreakingChainsSlotFeatureParams;
                if (bcParams != null && bcParams.IsEnabled)
                {
                    ChainLayout layout = BreakingChainsSlotFeature.GetStartingLayout(config, bcParams);
                    if (layout != null)
                    {
                        Features.Add(new BreakingChainsSlotFeature(layout.DeepCopy()));
                    }                    
                }
            }

            // Buckets keep LinePayouts order followed by LossConfigs order, and Spin picks by this
            // order.
            Buckets = new List<PayoutBucket>();
            // Percent holds a running total, so each bucket covers the range from the previous
            // total up to its own. Payouts of 0.1 and 0.2 and a loss of 0.3 give 0.1, 0.3 and 0.6.
            // A spin roll above the last total matches no bucket and becomes a complete loss.
            double runningPercentage = 0f;
            foreach (SingleLinePayoutConfig a in LocalConfig.LinePayouts)
            {
                runningPercentage += a.OverallHit;
                Buckets.Add(new PayoutBucket() { Payout = a, Percent = runningPercentage });
            }

            if (LocalConfig.LossConfigs != null)
            {
                foreach (SingleLineLossConfig a in LocalConfig.LossConfigs)
                {
                    runningPercentage += a.LossChance;
                    Buckets.Add(new PayoutBucket() { Loss = a, Percent = runningPercentage, IsLoss = true });
                }
            }
            
            // Exactly 100% is allowed. Anything under 100% leaves the rest of the range for
            // complete losses, which the check after the combination loop requires to exist.
            if (runningPercentage > 1) throw new Exception("Payouts and losses exceed 100%");

            LossBuckets = new Dictionary<SingleLineLossConfig, LossBucket>();
            CompleteLosses = new List<int>();
            WinBuckets = new Dictionary<SingleLinePayoutConfig, WinBucket>();

            //Go through every possible combination of stops, for every one work out if its a win
            List<int> shifts = null;
            SingleLineLossConfig lc = null;
            
            // Create the filled reel position list
            List<int> reelPosition = new List<int>(new int[ReelCount]);

            // Figure out if we have a bonus payline
            bool hasBonusPayline = LocalConfig.Payouts.FirstOrDefault(p => p.RewardType == Config.BetResource) != null;
          
            // Every reel stop combination gets one index from 0 to the product of the reel lengths
            // minus one. The product is an int, so the reels must multiply to less than
            // int.MaxValue. Three reels of 100 stops give 1,000,000 combinations, and each one is
            // evaluated below.
            int combinationCount = 1;
            
            // Count all of the combinations
            foreach (WeightedReelLayout wrl in Config.Layout)
            {
                combinationCount *= wrl.Count;
            }

            int bucketCount = 0;

            for (int i = 0; i < combinationCount; i++)
            {
                // Convert the current combination index into a reel position list
                IndexToReelPosition(i, reelPosition);
                
                // Convert the reel positions to a payline, and get the shifts
                PaylineSymbols line = ReelPositionToSinglePayline(reelPosition, out shifts);

                // Get all of the payouts from the payline
                List<SingleLinePayoutConfig> matchedPayouts = FindPayouts(line, reelPosition);
                int shiftCount = GetNumberOfShifts(shifts);
                bool hasWild = line.ContainsAWild();
                int multiplierTotal = (int)line.GetMultiplierTotal(Config);
                
                // These combinations go into no win, loss or complete-loss list and are not
                // counted. They can never be the result of a spin.
                if (hasBonusPayline && PaylineContainsBonusAndCherrySymbol(line))
                {
                    //Ignore the cherry/bonus payline for the bonus spins as it doesnt give a payout
                }
                else if (matchedPayouts.Count > 0)
                {
                    //Find the highest paying one
                    SingleLinePayoutConfig payout = matchedPayouts[0];
                    double payoutAmount = CalculatePayoutAmount(payout, line);

                    for (int m = 1; m < matchedPayouts.Count; m++)
                    {
                        SingleLinePayoutConfig candidate = matchedPayouts[m];
                        double candidateAmount = CalculatePayoutAmount(candidate, line);
                        
                        // Priority decides first. The calculated amount only breaks ties between
                        // equal priorities, so a higher-priority payout beats a bigger-paying one.
                        if (candidate.Priority > payout.Priority || (candidate.Priority == payout.Priority && candidateAmount > payoutAmount))
                        {
                            payout = candidate;
                            payoutAmount = candidateAmount;
                        }
                    }

                    if (!WinBuckets.ContainsKey(payout)) WinBuckets.Add(payout, new WinBucket());

                    WinBucket bucket = WinBuckets[payout];

                    ShiftBucket<int> shiftBucket = null;
                    if (hasWild)
                    {
                        if (ContainsMysterySymbol(line))
                        {
                            // We have a mystery wild, so we need to go through all of mystery symbol possibilities

                            List<PaylineSymbols> resolvedLines = GetMysterySymbolCombinations(line);
                            // Each index is visited once, so Add cannot hit a duplicate key here.
                            MysteryPossibilities.Add(i, new Dictionary<int, List<PaylineSymbols>>());
                            foreach (PaylineSymbols resolvedLine in resolvedLines)
                            {
                                // Each resolved line can give a different multiplier, so one
                                // mystery combination can sit under several wild multipliers at
                                // once.
                                multiplierTotal = (int)resolvedLine.GetMultiplierTotal(Config);

                                if (!bucket.WinWithWild.ContainsKey(multiplierTotal)) bucket.WinWithWild.Add(multiplierTotal, new ShiftBucket<int>());

                                // Note that we only have one list of don't cares ... we prepare for the case where we're able to monkey with the backend and add 
                                // don't care shift chances and alot of the effects that would normally make each shift chance viable
                                shiftBucket = bucket.WinWithWild[multiplierTotal];
                                if (!shiftBucket.ContainsKey(ShiftChance.DontCare)) shiftBucket.Add(ShiftChance.DontCare, new List<int>());

                                // Add them all in there
                                List<int> dontCareStops = shiftBucket[ShiftChance.DontCare];
                                // Several resolved lines can share a multiplier for the same
                                // index, so the index is added once per multiplier. Without this
                                // the index would be drawn more often.
                                if (!dontCareStops.Contains(i)) dontCareStops.Add(i);

                                // Keep track of them so we can add an anticipation hint later
                                if (!MysteryPossibilities[i].ContainsKey(multiplierTotal)) MysteryPossibilities[i].Add(multiplierTotal, new List<PaylineSymbols>());
                                MysteryPossibilities[i][multiplierTotal].Add(resolvedLine);
                            }

                            // Mystery stops only live in the don't care buckets
                            continue;
                        }
                        else
                        {
                            if (!bucket.WinWithWild.ContainsKey(multiplierTotal)) bucket.WinWithWild.Add(multiplierTotal, new ShiftBucket<int>());
                            shiftBucket = bucket.WinWithWild[multiplierTotal];
                        }
                    }
                    else
                    {
                        shiftBucket = bucket.StandardWin;
                    }
       
                    // The number of shifted reels doubles as the ShiftChance value. Two shifted
                    // reels select ShiftChance 2, so ShiftBuckets must have an entry for every
                    // count from 0 to ReelCount.
                    ShiftChance sc = (ShiftChance)shiftCount;
                    // A shift count the payout gives no chance to is filed under DontCare so the
                    // combination stays reachable. Spin only reaches DontCare through the
                    // fallback, when the rolled shift bucket is missing or empty.
                    if (payout.ShiftBuckets[shiftCount] <= 0f) sc = ShiftChance.DontCare;

                    if (!shiftBucket.ContainsKey(sc)) shiftBucket.Add(sc, new List<int>());
                    shiftBucket[sc].Add(i);
                                        
                    ++bucketCount;
                }
                else
                {
                    // Its a loss, but is it a near miss, nothing, or a join chain

                    if (LocalConfig.LossConfigs == null || LocalConfig.LossConfigs.Count == 0)
                    {
                        // If there are no LOSS configs, mark this as a complete loss result (which are purely random by design)
                        CompleteLosses.Add(i);
                        ++bucketCount;
                    }
                    else
                    {
                        int l = LocalConfig.LossConfigs.Count;
                        bool found = false;
                        // Loss configs are tried in list order. When duplicates are not allowed,
                        // the first one that matches owns the combination.
                        for (int h = 0; h < l; h++)
                        {
                            bool recorded = false;
                            SLNearHitHint hint = null;
                            bool lossWild = hasWild;
                            int lossMultiplier = multiplierTotal;
                            lc = LocalConfig.LossConfigs[h];
                            
                            if (lc.OptionalPatternType == SingleLineLossConfig.PatternType.NearHit)
                            {
                                if (IsNearMiss(i, lc, out hint))
                                {
                                    recorded = true;
                                    // The multiplier and wild flag are taken from the shifted
                                    // near-hit payline, not the real one, so this config files
                                    // the loss under the wild value it nearly hit.
                                    lossWild = hint.PaylineHitting.ContainsAWild();
                                    lossMultiplier = (int)hint.PaylineHitting.GetMultiplierTotal(Config);
                                }
                            }
                            else if (lc.OptionalPatternType == SingleLineLossConfig.PatternType.Default)
                            {
                                if (lc.MatchesLine(line))
                                {
                                    recorded = true;
                                }
                            }
                            else
                            {
                                throw new Exception("Unknown Loss behavior defined for enum " + lc.OptionalPatternType);
                            }

                            if (recorded)
                            {
                                //This spin results in a roll
                                //roll the dice and decide if its a no wild, or a wild version
                                if (!LossBuckets.ContainsKey(lc)) LossBuckets[lc] = new LossBucket();
                                LossBucket lb = LossBuckets[lc];
                                
                                ShiftBucket<LossInfo> bucket = lb.NoWild;
                                // A wild payline goes into the NoWild bucket unless the loss
                                // config defines wild chances.
                                if (lossWild && lc.DefinesWildChances)
                                {
                                    if (!lb.WithWild.ContainsKey(lossMultiplier)) lb.WithWild[lossMultiplier] = new ShiftBucket<LossInfo>();
                                    bucket = lb.WithWild[lossMultiplier];
                                }
                                                            
                                ShiftChance sc = (ShiftChance)shiftCount;
                                // Same rule as for wins: a shift count with no chance in this loss
                                // config is filed under DontCare.
                                if (lc.ShiftBuckets[shiftCount] <= 0f) sc = ShiftChance.DontCare;

                                if (!bucket.ContainsKey(sc)) bucket.Add(sc, new List<LossInfo>());
                                bucket[sc].Add(new LossInfo() { Index = i, NearHitHint = hint }) ;

                                found = true;
                                ++bucketCount;

                                if (!LocalConfig.AllowDuplicateResultsForLosses)
                                {
                                    // The game does NOT allow duplicate results for loss types.
                                    // Only make one buckets based on the first LOSS config it matches, in order of LossConfigs
                                    // So if its a COLLECT, then stop
                                    break;
                                }
                            }

                            // Only on the last config, and only when no earlier config recorded
                            // the combination, does it become a complete loss. One combination
                            // therefore never lands in both lists.
                            if (h == (l - 1) && !found)
                            {
                                CompleteLosses.Add(i);
                                ++bucketCount;
                            }
                        }
                    }
                }
            }

            //verify that were matching our desired percentages
            SingleLinePayoutConfig payoutConfig = null;
            for (int k = 0; k < LocalConfig.LinePayouts.Count; k++)
            {
                payoutConfig = LocalConfig.LinePayouts[k];

                if (payoutConfig.StandardHit > 0)
                {
                    if (!WinBuckets.ContainsKey(payoutConfig)) throw new Exception("Reel has no combinations that match standard hit payout " + payoutConfig.Payout);
                    WinBucket win = WinBuckets[payoutConfig];
                    int found = 0;

                    for (int l = 0; l < payoutConfig.ShiftBuckets.Length; l++)
                    {
                        // Only shift buckets with a positive chance count here, because
                        // zero-chance counts were moved to DontCare above.
                        if (payoutConfig.ShiftBuckets[l] > 0)
                        {
                            ShiftBucket<int> bucket = win.StandardWin;
                            ShiftChance sc = (ShiftChance)l;
                            if (bucket.ContainsKey(sc)) found += bucket[sc].Count;
                        }
                    }

                    if (found <= 0) throw new Exception(string.Format("Reel has no combinations that match a standard hit for {0} but percent was set to {1}", payoutConfig.Payout, payoutConfig.StandardHit.ToString("P6")));
                }

                double runningWildPercent = 0f;
                int wildCount = 0;
                foreach (WildPayout wp in payoutConfig.WildChances)
                {
                    if (wp.Chance > 0f)
                    {
                        runningWildPercent += wp.Chance;
                        if (!WinBuckets.ContainsKey(payoutConfig)) throw new Exception("Reel has no combinations that match wild hit payouts for " + payoutConfig.Payout);

                        WinBucket win = WinBuckets[payoutConfig];
                        // Wild multipliers are truncated to int to match the keys used when
                        // filling the buckets, so a multiplier of 2.5 looks for key 2.
                        int m = (int)wp.Multiplier;
                        if (!win.WinWithWild.ContainsKey(m)) throw new Exception("Machine reels have no combinations to get a wild x" + wp.Multiplier + " but a probabilty is defined for payout: " + payoutConfig.Payout);
                        ShiftBucket<int> bucket = win.WinWithWild[m];

                        foreach (KeyValuePair<ShiftChance, List<int>> kv in bucket)
                        {
                            wildCount += bucket[kv.Key].Count;
                        }

                        if (wp.MysteryChance > 0)
                        {
                            // The DontCare list must exist for this multiplier. It does whenever a
                            // mystery line resolved to it, because mystery stops are only stored
                            // there.
                            List<int> dontCareWildStops = bucket[ShiftChance.DontCare];

                            bool foundStopPossible = dontCareWildStops.Exists(stopIndex => MysteryPossibilities.ContainsKey(stopIndex));

                            if (!foundStopPossible) throw new Exception("Mystery chance defined for wild x" + m + " payout " + payoutConfig.Payout + " but no stops were possible");
                        }
                    }
                }

                if (runningWildPercent > 0f && wildCount == 0) throw new Exception(string.Format("Reel has no combinations that match a wild hit for payout {0} but total percent was {1}", payoutConfig.Payout, runningWildPercent.ToString("P6")));

                // Standard plus wild chances for each payout must come to 1 after rounding to ten
                // decimal places. For example, 0.7 plus wild chances of 0.2 and 0.1 passes even
                // when the floating-point sum is 0.9999999999999999.
                double total = Math.Round(payoutConfig.StandardHit + runningWildPercent, 10); // round the calculated total down so we deal with floating digits
                if (Math.Abs(1 - total) > 0.0000000001) throw new Exception(string.Format("Reel standard plus wild percent chance is {0} for payout {1} does not add up to 100%", total, payoutConfig.Payout));
            }

            if (LocalConfig.LossConfigs != null)
            {
                for (int j = 0; j < LocalConfig.LossConfigs.Count; j++)
                {
                    lc = LocalConfig.LossConfigs[j];
                    if (lc.LossChance > 0)
                    {
                        if (!LossBuckets.ContainsKey(lc)) throw new Exception(string.Format("Reel has no combinations that match a LOSS for {0} {1} with chance {2}%", lc.Payout, lc.OptionalPatternType, lc.LossChance * 100));

                        LossBucket bucket = LossBuckets[lc];

                        // If all stops in a near miss configuration are off reel, this means the game is unable to find them
                        // Throw in this case so the game designer can update to have a valid config
                        // Do this in release as well because we want the game designer to know immediately
                        if (lc.NoWild > 0)
                        {
                            int count = bucket.NoWild.SumOfStops();
                            if (count <= 0) throw new Exception(string.Format("Reel has no combinations that match a no wild LOSS for {0}", lc.Payout));
                        }
                        else if (!lc.DefinesWildChances)
                        {
                            if (bucket.NoWild.SumOfStops() <= 0) throw new Exception(string.Format("Reel has no combinations that match a LOSS for {0} {1}", lc.Payout, lc.OptionalPatternType));
                        }

                        foreach (WildPayout wp in lc.WildChances)
                        {
                            if (wp.Chance > 0)
                            {
                                // Every wild multiplier with a chance needs a non-empty bucket.
                                // Spin reads WithWild directly by that key.
                                if (!bucket.WithWild.ContainsKey((int)wp.Multiplier) || bucket.WithWild[(int)wp.Multiplier].SumOfStops() == 0) throw new Exception(string.Format("Reel has no combinations that match a LOSS with a wild x{1} for {0}", lc.Payout, (int)wp.Multiplier));
                            }
                        }
                    }
                }
            }

            // Payouts and losses below 100% send the remaining rolls to CompleteLosses. An empty
            // list there would make such a roll fail in Spin.
            if (CompleteLosses.Count == 0 && Buckets[Buckets.Count - 1].Percent < 1f)
            {
                throw new Exception("Buckets do not cover 100% of results but all payouts and losses consumed all results leaving no room for random utter loss.");
            }

            Rand = new Random();

            // Get the progressive jackpot machine for this machine, returns null if none exists.
            if (GameConfig.Instance.HasProgressiveConfigForMachine(LocalConfig.Name))
            {
                ProgressiveJackpotConfig jackpotConfig = GameConfig.Instance.GetProgressiveConfigForMachine(LocalConfig.Name);
                jackpotMachine = new ProgressiveJackpotMachine(jackpotConfig);
            }
        }

        #endregion // /Construction

        #region Properties

        /// <summary>
        /// Random number generator
        /// </summary>
        private Random Rand { get; set; }
        
        /// <summary>
        /// List of payout buckets
        /// </summary>
        public List<PayoutBucket> Buckets { get; set; }

        /// <summary>
        /// List of indexes that represent an utter loss, these are outside of all other buckets so nothing can match and nothing will trigger
        /// </summary>
        private List<int> CompleteLosses { get; set; }

        /// <summary>
        /// Dictionary of loss shift buckets
        /// </summary>
        private Dictionary<SingleLineLossConfig, LossBucket> LossBuckets { get; set; }

        /// <summary>
        /// Dictionary of win shift buckets for each payout
        /// </summary>
        private Dictionary<SingleLinePayoutConfig, WinBucket> WinBuckets { get; set; }

        /// <summary>
        /// The machine that calculates progressive jackpots
        /// </summary>
        public ProgressiveJackpotMachine jackpotMachine { get; private set; }

        /// <summary>
        /// List of all features supported with this machine
        /// </summary>
        protected List<ISlotFeature> Features { get; set; }

        /// <summary>
        /// The slot config
        /// </summary>
        public SlotConfig Config { get { return LocalConfig; } }

        /// <summary>
        /// Name of bet resource
        /// </summary>
        public string GetBetResourceName() { return LocalConfig.BetResource; }

        /// <summary>
        /// How many reels we have
        /// </summary>
        public int ReelCount { get { return LocalConfig.ReelCount; } }

        #endregion // /Properties

        #region Methods

        /// <summary>
        /// Returns a new clone of this machine
        /// </summary>
        public SingleLineSlotMachine Clone()
        {
            // The clone shares Buckets, CompleteLosses, LossBuckets, WinBuckets,
            // MysteryPossibilities and jackpotMachine by reference, and gets its own list of the
            // same features.
            return new SingleLineSlotMachine()
            {
                LocalConfig = this.LocalConfig,
                Buckets = this.Buckets,
                CompleteLosses = this.CompleteLosses,
                LossBuckets = this.LossBuckets,
                WinBuckets = this.WinBuckets,
                MysteryPossibilities = this.MysteryPossibilities,
                jackpotMachine = this.jackpotMachine,
                Features = new List<ISlotFeature>(this.Features),
                Rand = new Random(this.Rand.Next()), // new instance of Random based on sequence of this.Rand
            };
        }

        /// <summary>
        /// returns true if the payline contains a mystery symbol
        /// </summary>
        private bool ContainsMysterySymbol(PaylineSymbols paylineSymbols)
        {
            if (LocalConfig.MysterySymbolConfigs == null || LocalConfig.MysterySymbolConfigs.Count == 0) return false;
            // True when any payline symbol's name matches a configured mystery symbol name.
            if (paylineSymbols.FirstOrDefault(s => LocalConfig.MysterySymbolConfigs.FirstOrDefault(c => c.SymbolName == s.Symbol.Name) != null) == null) return false;

            return true;
        }

        /// <summary>
        /// Returns all possible non mystery symbol combinations from an incoming payline containing mystery symbols
        /// </summary>
        private List<PaylineSymbols> GetMysterySymbolCombinations(PaylineSymbols paylineSymbols)
        {
            // Returns null when the line has no mystery symbol. Callers check
            // ContainsMysterySymbol first.
            if (!ContainsMysterySymbol(paylineSymbols)) return null;

            // this list contains the defined substitues for each symbol
            List<Stack<string>> allCombos = new List<Stack<string>>();
            for (int i = 0; i < paylineSymbols.Count; i++)
            {
                // Make a stack of what the mystery symbol could be
                Stack<string> substitutions = new Stack<string>();
                string symbolName = paylineSymbols[i].Symbol.Name;

                // Try to find the mystery symbol config for this symbol
                MysterySymbolConfig config = LocalConfig.MysterySymbolConfigs.FirstOrDefault(c => c.SymbolName == symbolName);

                if (config != null)
                {
                    foreach (string symbolSub in config.Substitutes)
                        substitutions.Push(symbolSub);
                }
                else
                    substitutions.Push(symbolName);

                allCombos.Add(substitutions);
            }

            // combine them all
            List<List<string>> output = new List<List<string>>();
            // Builds the cartesian product of the substitution stacks. With options {A, B}, {C}
            // and {D, E}, it outputs 2 * 1 * 2 = 4 lines.
            BuildPayline(new Stack<string>(), 0, allCombos, output);

            // Make all the payline symbols
            List<PaylineSymbols> resolved = new List<PaylineSymbols>();
            foreach (List<string> symbols in output)
            {
                PaylineSymbols line = new PaylineSymbols();
                line.Payline = paylineSymbols.Payline;
                for (int j = 0; j < symbols.Count; j++)
                {
                    string symbolName = symbols[j];
                    // Every substitute name must exist in Symbols, because First throws when no
                    // symbol has that name. Each resolved symbol keeps the x and y of the one it
                    // replaces.
                    line.Add(new SymbolWithPosition() { Symbol = LocalConfig.Symbols.First(s => s.Name == symbolName), x = paylineSymbols[j].x, y = paylineSymbols[j].y });
                }
                resolved.Add(line);
            }

            return resolved;
        }

        /// <summary>
        /// Builds up a single line of all possible substitutions from an incoming set of lists of substitutions
        /// </summary>
        public static void BuildPayline(Stack<string> current, int index, List<Stack<string>> allCombos, List<List<string>> output)
        {
            // Copies the stack for this position so the shared stacks are left intact for every
            // branch of the recursion.
            Stack<string> all = new Stack<string>(allCombos[index]);

            while (all.Count != 0)
            {
                string next = all.Pop();
                current.Push(next);

                // Is this a complete combo
                if (current.Count == allCombos.Count)
                {
                    List<string> final = new List<string>(current);
                    // The stack lists the last-pushed symbol first, so reversing puts the symbols
                    // back in reel order.
                    final.Reverse();
                    output.Add(final);
                }
                else
                {
                    // if not, recurse for the next bit, now with the "next" removed
                    BuildPayline(current, index + 1, allCombos, output);
                }

                // Pops the symbol tried for this position so the next option starts from the same
                // prefix.
                current.Pop();
            }
        }

        /// <summary>
        /// Returns how many of the shifts on a payline werent zero (ie how many reels were shifted on this payline)
        /// </summary>
        /// <returns></returns>
        private int GetNumberOfShifts(List<int> shifts)
        {
            int shiftCount = 0;
            foreach (int shift in shifts)
            {
                if (shift != 0) shiftCount++;
            }
            return shiftCount;
        }

        private bool PaylineContainsBonusAndCherrySymbol(PaylineSymbols payline)
        {
            bool cherry = false;
            bool bonus = false;
            foreach (SymbolWithPosition sym in payline)
            {
                if (sym.Symbol.Name == "Bonus")
                {
                    bonus = true;
                }
                else if (sym.Symbol.Name == "Cherries")
                {
                    cherry = true;
                }                
            }

            // True only when the line has both a symbol named "Bonus" and one named "Cherries".
            return (bonus && cherry);
        }

        /// <summary>
        /// Calculate multiplier payout for wins
        /// </summary>
        private double CalculatePayoutAmount(SingleLinePayoutConfig payout, PaylineSymbols payline)
        {
            // A fixed payout ignores the line multiplier. Otherwise wilds multiply the amount, so
            // 10 with a x2 wild gives 20.
            if(payout.Payout.FixedPayout)
                return payout.Payout.Amount;
            else
                return payout.Payout.Amount * payline.GetMultiplierTotal(Config);
        }

        public List<Bet> GetBetsForLevel(int level)
        {
            List<Bet> bets = Config.GetBetsForLevel(level);
            // When the machine has no bets for this level, the game-wide bets are used.
            if (bets == null || bets.Count == 0) return GameConfig.Instance.GetBetsForLevel(level);

            return bets;
        }

        public bool CanSpin(double bet, User user)
        {
            // Compares the raw bet, before the user's bet multiplier is applied in Spin.
            return bet <= user.Credits;
        }

        /// <summary>
        /// This does a spin on the machine and returns the results
        /// </summary>
        public Spin Spin(double bet, User user, SpinOptions options)
        {
            // Apply any bet multiplier the user may have for a final bet amount
            bet *= user.BetMultiplier;
            
            // Deduct the bet amount
            user.Credits -= bet;
                       
            // The bucket roll uses the override generator when one is given, so a spin can be
            // replayed.
            double randomSpinNumber = NextDouble(options);

            PayoutBucket bucket = null;
            for (int i = 0; i < Buckets.Count; i++)
            {
                // Uses <= against the running totals, so the first bucket whose total reaches the
                // roll wins. A roll above the last total leaves bucket null.
                if (randomSpinNumber <= Buckets[i].Percent)
                {
                    bucket = Buckets[i];
                    break;
                }
            }

            // Prepare the results object                        
            Spin result = new Spin 
            {
                User = user,
                BetAmount = bet,
                Result = new SpinResult
                {
                    PositionShifts = new List<int>(),
                    AnticipationResults = new AnticipationResults { Reels = new List<int>(), SuperSymbols = new List<SuperSymbolAnticipationResult>(), Symbols = new List<Point2>() }, 
                    Winnings = new List<Winning>(),
                }                
            };

            // Add the bet amount to the result set so its read back for animation purposes.
            Resource cost = new Resource { Name = Config.BetResource, Count = -bet };
            result.Result.SpinCost = cost;

            // Raises the multiplier to at least 1 on the caller's options object, so a smaller
            // value never reduces spin experience.
            if (options.ExpMultiplier < 1.0)
            {
                options.ExpMultiplier = 1.0;
            }
            result.Result.SpinExp = GameConfig.Instance.ManagedGameConfig.NoExpOnSpin ? 0 : user.Level.ExpSpinMultiplier * bet * options.ExpMultiplier;
            user.UpdateResource(new Resource{ Name = "Exp", Count = result.Result.SpinExp });

            WinningProgressiveJackpot winningPJ = null;
            if (options.ProgressiveJackpotEnabled)
            {
                if (jackpotMachine == null)
                {
                    throw new Exception("ProgressiveJackpotEnabled in the spin options enabled but jackpotMachine is null");
                }

                // The jackpot is rolled on every spin before the outcome. On a loss, resources are
                // only updated when a jackpot was won.
                winningPJ = jackpotMachine.CalculateJackpotWin(result.Result, user, Rand);
                if (winningPJ != null)
                {
                    result.Result.Winnings.Add(winningPJ);
                }
            }

            //Now roll for what spun
            if (bucket == null)
            {                      
                // Utter Loss!
                int index = CompleteLosses[NextRange(CompleteLosses.Count, options)];
                List<int> reelPosition = new List<int>(new int[ReelCount]);
                IndexToReelPosition(index, reelPosition);

                List<int> shifts;
                PaylineSymbols payline = ReelPositionToSinglePayline(reelPosition, out shifts);

                result.Result.MachineSymbols = ReelPositionToMachineSymbols(reelPosition);
                result.Result.FinalPositions = OffsetToCenter(reelPosition);
                result.Result.AnticipationResults = BuildAnticipationResults(payline);
                result.Result.PositionShifts = shifts;
                if (winningPJ != null)
                {
                    user.UpdateResources(result.AllWinnings());
                }
            }
            else if (bucket.IsLoss)
            {
                //Roll on loss and then decide which one we want to use
                SingleLineLossConfig config = bucket.Loss;
                LossBucket lossBucket = LossBuckets[config];

                ShiftBucket<LossInfo> subBucket;
                WildPayout wild = null;
                if (config.DefinesWildChances)
                {
                    // Without wild chances the loss always uses the NoWild bucket.
                    wild = config.RollForWild(NextDouble(options));
                }

                if (wild == null)
                {
                    subBucket = lossBucket.NoWild;
                }
                else
                {
                    // The multiplier is truncated to int to match the bucket keys. The constructor
                    // checks that this bucket exists for every wild chance above 0.
                    subBucket = lossBucket.WithWild[(int)wild.Multiplier];
                }

                //roll the dice and get what shift bucket we land in
                ShiftChance shift = config.GetShift(NextDouble(options));

                // If the bucket is empty or missing, select a random one
                if (!subBucket.ContainsKey(shift) || subBucket[shift].Count == 0)
                {
                    // When the rolled shift has no combinations, a random non-empty shift bucket
                    // is used, so a loss can still come from a shift the config would not pick.
                    shift = subBucket.GetRandomExistingShift(NextInt(options));
                    if (!subBucket.ContainsKey(shift)) throw new Exception("Couldnt find a shift bucket at all for LOSS");
                }

                // Select a random result out of the bucket
                List<LossInfo> resultEntries = subBucket[shift];
                LossInfo info = resultEntries[NextRange(resultEntries.Count, options)];
                int eventualResult = info.Index;

                List<int> reelPosition = new List<int>(new int[ReelCount]);
                IndexToReelPosition(eventualResult, reelPosition);

                List<int> shifts;
                PaylineSymbols payline = ReelPositionToSinglePayline(reelPosition, out shifts);

                result.Result.MachineSymbols = ReelPositionToMachineSymbols(reelPosition);
                result.Result.FinalPositions = OffsetToCenter(reelPosition);
                result.Result.AnticipationResults = BuildAnticipationResults(payline);
                result.Result.PositionShifts = shifts;
                result.Result.HypeHint = new HypeHint { ChanceMap = config.HypeChance, Payout = config.Payout };

                if (info.NearHitHint != null)
                    result.Result.HypeHint.NearHit = new NearHitHint() { Payout = config.Payout, Downward = info.NearHitHint.Downward, ReelIndex = info.NearHitHint.ReelIndex };

                
                if (winningPJ != null)
                {
                    user.UpdateResources(result.AllWinnings());
                }
            }
            else
            {
                //We have a win
                SingleLinePayoutConfig payoutConfig = bucket.Payout;

                // This spin will result in a WIN...
                randomSpinNumber = NextDouble(options);

                WildPayout wildPayout = null;
                double multiplier = 1;
                bool isMysteryWild = false;

                // Get the standard win info
                ShiftBucket<int> subBucket = WinBuckets[payoutConfig].StandardWin;

                // Did we roll into the wild chances?
                if (randomSpinNumber > payoutConfig.StandardHit)
                {
                    double runningWild = payoutConfig.StandardHit;
                    List<WildPayout> wilds = payoutConfig.WildChances;

                    // Find out how wild it is... :grin:
                    for (int i = 0; i < wilds.Count; i++)
                    {
                        if (randomSpinNumber < (wilds[i].Chance + runningWild))
                        {
                            wildPayout = wilds[i];
                            break;
                        }

                        runningWild += wilds[i].Chance;
                    }

                    // A roll past the sum of all wild chances lands here. The constructor check
                    // that standard plus wild comes to 1 prevents this.
                    if (wildPayout == null) throw new Exception("Rolled for a wild on " + payoutConfig.Payout + " but odds didnt add up");

                    // get the buckets for the wild, larger than it would be for the standard win
                    WildMultiplierBucket<int> wildBucket = WinBuckets[payoutConfig].WinWithWild;

                    if (!wildBucket.ContainsKey((int)wildPayout.Multiplier)) throw new Exception("Rolled for a wild with multiplier x" + wildPayout.Multiplier + " but didnt get any for " + payoutConfig.Payout);

                    multiplier = wildPayout.Multiplier;
                    subBucket = wildBucket[(int)wildPayout.Multiplier];

                    // The mystery chance applies only after a wild win with that multiplier was
                    // rolled.
                    if (wildPayout.MysteryChance > 0) isMysteryWild = NextDouble(options) < wildPayout.MysteryChance;
                }

                //roll the dice and get what shift bucket we land in
                ShiftChance shift = payoutConfig.GetShift(NextDouble(options));
                if (!subBucket.ContainsKey(shift) || subBucket[shift].Count == 0)
                {
                    shift = subBucket.GetRandomExistingShift(NextInt(options));
                    if (!subBucket.ContainsKey(shift)) throw new Exception("Couldnt find a shift bucket at all for standard win");
                }

                // Select a random configured result for this type
                List<int> indicies = subBucket[shift];
                int indicesIndex = NextRange(indicies.Count, options);
                int eventualResult = indicies[indicesIndex];

                // If it's supposed to be a mystery wild, find a valid one
                if (isMysteryWild)
                {
                    // Starts at the randomly chosen entry and goes round the list to the first
                    // mystery combination. If none is found, the random entry is kept and no
                    // reveal is added.
                    for (int i = 0; i < indicies.Count; ++i)
                    {
                        int index = (indicesIndex + i) % indicies.Count;
                        if (MysteryPossibilities.ContainsKey(indicies[index]))
                        {
                            eventualResult = indicies[index];

                            // choose a random resolved payline (incase there were multiple mystery substitutes on the same payline
                            List<PaylineSymbols> possibilities = MysteryPossibilities[eventualResult][(int)multiplier];
                            // Picks among resolved lines with the machine generator, even when an
                            // override generator was given.
                            PaylineSymbols chosenLine = possibilities[Rand.Next(possibilities.Count)];

                            // Add mystery reveal data
                            result.Result.MysteryReveal = new MysteryReveal
                            {
                                ActualResults = (from s in chosenLine select s.Symbol).ToList(),
                            };

                            break;
                        }
                    }
                }
                
                //roll the dice and get what replay bucket we land in
                ReplayPayout resultReplayChance = null;
                double running = 0;

                List<ReplayPayout> replayConfig = payoutConfig.ReplayChances;
                if (replayConfig.Count > 0)
                {
                    randomSpinNumber = NextDouble(options);

                    for (int i = 0; i < replayConfig.Count; i++)
                    {
                        // Replay chances are cumulative like wild chances. A roll past their sum
                        // gives no replay and leaves the multiplier unchanged.
                        if (randomSpinNumber < (replayConfig[i].Chance + running))
                        {
                            resultReplayChance = replayConfig[i];
                            break;
                        }
                        running += replayConfig[i].Chance;
                    }

                    if (resultReplayChance != null)
                    {
                        // A replay multiplies the total. A ReplayCount of 2 on a x3 wild gives 3 *
                        // 3 = 9.
                        multiplier = multiplier * (1 + resultReplayChance.ReplayCount);
                        if (resultReplayChance.ReplayCount == 0)
                        {
                            // A rolled replay with count 0 is marked -1, so it is not confused
                            // with 0, which means no replay.
                            result.Result.ReplayCount = -1;
                        }
                        else
                        {
                            result.Result.ReplayCount = resultReplayChance.ReplayCount;
                        }
                    }
                }             

                //Now we have a single result so reverse lookup the reels from the result index
                List<int> reelPosition = IndexToReelPosition(eventualResult, new List<int>(new int[ReelCount]));

                List<int> shifts;
                PaylineSymbols payline = ReelPositionToSinglePayline(reelPosition, out shifts);

                result.Result.MachineSymbols = ReelPositionToMachineSymbols(reelPosition);
                result.Result.FinalPositions = OffsetToCenter(reelPosition);

                //////////////
                //In the case of Scatter, do something different
                if (payoutConfig.Payout is ScatterPayout)
                {
                    ScatterPayout scatter = payoutConfig.Payout as ScatterPayout;
                    MachineSymbols finalMachineSymbols = ReelPositionToMachineSymbols(reelPosition);
                    FilterMachineSymbolsForScatter(finalMachineSymbols);
                    List<SymbolWithPosition> matches = scatter.GetScatterMatches(finalMachineSymbols);
                    List<Point2> points = (from m in matches select new Point2(m.x, m.y)).ToList();

                    result.Result.Winnings.Add(new WinningScatter
                    {
                        Payout = payoutConfig.Payout,
                        Multiplier = multiplier,
                        Symbols = matches,
                        Matches = points,
                    });
                }
                //////////////
                else if (payoutConfig.Payout is UnorderedLinePayout)
                {
                    // Make a set of symbols that we specifically were looking for, when we matched the unordered line.
                    PaylineSymbols lineSymbols = payline;
                    PaylineSymbols teasingSymbols = new PaylineSymbols();
                    List<Symbol> desiredSymbols = payoutConfig.Payout.GetMatchingSymbols();
                    for ( int i = 0; i < payline.Count; i++ ) {
                        for ( int j = 0; j < desiredSymbols.Count; j++ ) {
                            // A symbol is added once for every desired symbol it matches, and once
                            // for each when it is wild, so it can appear more than once.
                            if (payline[i].Symbol.Name == desiredSymbols[j].Name || payline[i].Symbol.IsWild() ) {
                                teasingSymbols.Add( payline[i] );
                            }
                        }
                    }

                    // The narrowed symbol set is used only when its size equals the payout's
                    // count. Otherwise the whole payline is reported.
                    if ( teasingSymbols.Count == payoutConfig.Payout.Count) {
                        lineSymbols = teasingSymbols;
                    }

                    result.Result.Winnings.Add(new WinningLine
                    {
                        Payout = payoutConfig.Payout,
                        Multiplier = multiplier,
                        Symbols = lineSymbols,
                        Payline = payline.Payline,
                    });
                }
                else
                {
                    result.Result.Winnings.Add(new WinningLine
                    {
                        Payout = payoutConfig.Payout,
                        Multiplier = multiplier,
                        Symbols = payline,
                        Payline = payline.Payline,
                    });
                }

                result.Result.PositionShifts = shifts;
                result.Result.AnticipationResults = BuildAnticipationResults(payline);
                result.Result.HypeHint = new HypeHint { ChanceMap = payoutConfig.HypeChance, Payout = payoutConfig.Payout };

                //PostSpinUpdate

                foreach (ISlotFeature feature in Features)
                {
                    // Features run after the winnings and hints are set, and only on winning
                    // spins.
                    feature.PostSpinUpdate(result.Result, user);
                }

                //Calculate MultiScatterJackpot
                if (GameConfig.Instance.MultiScatterJackpotConfigs != null)
                {
                    foreach (MultiScatterJackpotConfig jackpotConfig in GameConfig.Instance.MultiScatterJackpotConfigs)
                    {
                        // Only the first jackpot config with this machine's name is used. The loop
                        // stops after it.
                        if (jackpotConfig.MachineName == Config.Name)
                        {
                            MultiScatterJackpotMachine scatterJackpotMachine = new MultiScatterJackpotMachine(jackpotConfig);
                            result.Result.MultiScatterJackpotResult = scatterJackpotMachine.CalculateIfWinAMultiScatterJackpot(user, result.Result, Config);
                            if (result.Result.MultiScatterJackpotResult != null)
                            {
                                WinningJackpot winningJackpot = scatterJackpotMachine.CalculateJackpotWin(user, result.Result);
                                if (winningJackpot != null)
                                {
                                    result.Result.Winnings.Add(winningJackpot);
                                }
                            }
                            break;
                        }
                    }
                }

                // Jackpot and line winnings are credited together, after all features have run.
                user.UpdateResources(result.AllWinnings());
            }

            return result;
        }

        /// <summary>
        /// Takes an index out of the list of all possible outcomes and returns the stop for each reel that represents the combination
        /// </summary>
        public List<int> IndexToReelPosition(int index, List<int> result)
        {
            // Walks from the last reel to the first so each reel's stop is the remainder after the
            // reels to its right are removed. This must stay the exact inverse of the combination
            // counting in the constructor, or bucket indices point at the wrong stops.
            for (var i = ReelCount - 1; i >= 0; i--)
            {
                int possibilitiesForReel = LocalConfig.Layout[i].Count;

                // Decodes a mixed-radix index with the last reel as the fastest digit. With reel
                // sizes 3, 4 and 5, index 27 gives reel 2 = 27 % 5 = 2, then 5; reel 1 = 5 % 4 =
                // 1, then 1; reel 0 = 1 % 3 = 1, so [1, 1, 2], and 1*20 + 1*5 + 2 = 27. The result
                // list must already hold ReelCount entries because it is written by index.
                result[i] = index % possibilitiesForReel;
                index /= possibilitiesForReel;
            }

            return result;
        }

        private double NextDouble(SpinOptions options)
        {
            if (options.PRNG != null) return options.PRNG.NextDouble();
            return Rand.NextDouble();
        }

        private int NextInt(SpinOptions options)
        {
            if (options.PRNG != null) return options.PRNG.NextInt();
            return Rand.Next();
        }

        private int NextRange(int maxValue, SpinOptions options)
        {
            if (options.PRNG != null) return (int)options.PRNG.Next(maxValue);
            return Rand.Next(maxValue);
        }

        #endregion // /Methods

        #region Private Methods

        /// <summary>
        /// create the anticipation results from a payline
        /// </summary>
        private AnticipationResults BuildAnticipationResults(PaylineSymbols line)
        {
            // Without anticipation config, empty lists are returned, never null, so callers can
            // add to them.
            if(this.Config.Anticipation == null)
            {
                return new AnticipationResults()
                {
                    Reels = new List<int>(),
                    SuperSymbols = new List<SuperSymbolAnticipationResult>(),
                    Symbols = new List<Point2>()
                };
            }

            List<int> reelIndexes = new List<int>();
            List<Point2> symbols = new List<Point2>();
            string sound = null;

            // Every anticipation check uses the first payline's disabled mask.
            MachineMask disabled = this.Config.Paylines[0].DisabledMask;

            foreach (Anticipation a in this.Config.Anticipation)
            {
                if (a is LineAnticipation)
                {
                    List<int> tr; List<Point2> ts;
                    if ((a as LineAnticipation).IsAnticipated(line, out tr, out ts, disabled))
                    {
                        reelIndexes.AddRange(tr);
                        symbols.AddRange(ts);
                        // Reels and symbols from every matching rule are combined, but only the
                        // last matching rule's sound is kept.
                        sound = a.HitSound;
                    }
                }
                else if (a is SetLineAnticipation)
                {
                    List<int> tr; List<Point2> ts;
                    if ((a as SetLineAnticipation).IsAnticipated(line, out tr, out ts, disabled))
                    {
                        reelIndexes.AddRange(tr);
                        symbols.AddRange(ts);
                        sound = a.HitSound;
                    }
                }
                else if (a is OrderedLineAnticipation)
                {
                    List<int> tr; List<Point2> ts;
                    if ((a as OrderedLineAnticipation).IsAnticipated(line, out tr, out ts, disabled))
                    {
                        reelIndexes.AddRange(tr);
                        symbols.AddRange(ts);
                        sound = a.HitSound;
                    }
                }
            }

            return new AnticipationResults()
            {
                Reels = reelIndexes,
                Symbols = symbols,
                SuperSymbols = new List<SuperSymbolAnticipationResult>(),
                HitSound = sound,
            };
        }

        /// <summary>
        /// Offsets the reel positions by half the number of symbols per reel, so we can put the middle symbol at the visual centre
        /// </summary>
        private List<int> OffsetToCenter(List<int> position)
        {
            // With 5 visible symbols this gives 2. The stop moves up two so it names the top
            // visible row instead of the payline row.
            int middle = this.Config.VisibleSymbolsPerReel / 2;
            return OffsetReelPosition(position, -middle);
        }

        /// <summary>
        /// Offsets the reel position by the amount property
        /// </summary>
        private List<int> OffsetReelPosition(List<int> position, int amount)
        {
            // Copies the list first so the caller's stops are not changed.
            position = new List<int>(position);
            for (int i = 0; i < position.Count; i++)
            {
                int count = LocalConfig.Layout[i].Count;
                // In C#, % keeps the sign of the left operand, so -1 % 20 is -1. The next line
                // moves it to 19.
                position[i] = (position[i] + amount) % count;
                if (position[i] < 0) position[i] += count;
            }
            return position;
        }

        /// <summary>
        /// Converts a set of reel stop positions to a payline without a payline mask, one symbol per reel
        /// taking into consideration some symbols will shift up or down
        /// </summary>
        private PaylineSymbols ReelPositionToPartialPayline(List<int> position)
        {
            PaylineSymbols line = new PaylineSymbols();

            int middle = this.Config.VisibleSymbolsPerReel / 2;

            for (int i = 0; i < position.Count; i++)
            {
                int shift = 0;
                
                // Looks one stop above and one below. A symbol above marked "-" or "+-" pulls the
                // line up one (-1). A symbol below marked "+" or "+-" pulls it down one (+1). When
                // both apply, the one below wins because it is checked last.
                for (int r = -1; r <= 1; r++)
                {
                    WeightedSymbol ws = GetSymbolAtPosition(position[i] + r, i);
                    if (r < 0 && (ws.ShiftType == "-" || ws.ShiftType == "+-"))
                    {
                        shift = -1;
                    }
                    else if (r > 0 && (ws.ShiftType == "+" || ws.ShiftType == "+-"))
                    {
                        shift = 1;
                    }
                }

                line.Add(new SymbolWithPosition() { Symbol = GetSymbolAtPosition(position[i] + shift, i).Symbol, x = i, y = middle });
            }

            return line;
        }

        /// <summary>
        /// Returns every symbol that is currently on the view port, by reading around top/down of each reel one by one
        /// returning a MachineSymbols structure with one list of symbols per reel
        /// </summary>
        private MachineSymbols ReelPositionToMachineSymbols(List<int> position)
        {
            MachineSymbols machineSymbols = new MachineSymbols();

            int middle = this.Config.VisibleSymbolsPerReel / 2;
            for (int i = 0; i < position.Count; i++)
            {
                machineSymbols.Add(new ReelSymbols());

                for (int j = 0; j < this.Config.VisibleSymbolsPerReel; j++)
                {
                    // Rows run from middle above the stop to the rows below it. With 3 visible
                    // rows and stop 0, reel positions -1, 0 and 1 are read, and -1 wraps to the
                    // last stop.
                    int offsetPosition = (position[i] - middle) + j;
                    WeightedSymbol ss = GetSymbolAtPosition(offsetPosition, i);
                    machineSymbols[i].Add(ss.Symbol);
                }
            }

            return machineSymbols;
        }

        /// <summary>
        /// Filters a machine symbols for presentation of scatter ie this sets all Symbol string names to null that arent within 1 up or 1 down from vertical center
        /// </summary>
        private void FilterMachineSymbolsForScatter(MachineSymbols symbols)
        {
            int middle = this.Config.VisibleSymbolsPerReel / 2;
            // Set everything that isnt the midde, and not above or below middle to null.
            for (int i = 0; i < this.Config.ReelCount; i++)
            {
                for (int j = 0; j < this.Config.VisibleSymbolsPerReel; j++)
                {
                    // Keeps the middle row and the rows just above and below it. With 5 visible
                    // rows, rows 0 and 4 are cleared, so scatters only count on the three central
                    // rows.
                    if (Math.Abs(j - middle) > 1) symbols[i][j] = null;
                }
            }
        }

        /// <summary>
        /// converts a position on the reel into a payline taking into consideration some symbols will shift up or down
        /// </summary>
        private PaylineSymbols ReelPositionToSinglePayline(List<int> position, out List<int> shifts)
        {
            shifts = new List<int>();
            PaylineSymbols line = new PaylineSymbols();

            int middle = this.Config.VisibleSymbolsPerReel / 2;

            for (int i = 0; i < position.Count; i++)
            {
                int shift = 0;
                
                for (int r = -1; r <= 1; r++)
                {
                    WeightedSymbol ws = GetSymbolAtPosition(position[i] + r, i);
                    // Same shift rule as ReelPositionToPartialPayline. The two must agree, or near
                    // misses are judged against a different line than the wins.
                    if (r < 0 && (ws.ShiftType == "-" || ws.ShiftType == "+-"))
                    {
                        shift = -1;
                    }
                    else if (r > 0 && (ws.ShiftType == "+" || ws.ShiftType == "+-"))
                    {
                        shift = 1;
                    }
                }
                
                line.Add(new SymbolWithPosition() { Symbol = GetSymbolAtPosition(position[i] + shift, i).Symbol, x = i, y = middle });
                // Shifts are kept per reel in reel order. Counting them gives the ShiftChance, and
                // PopulateShiftMasks turns their signs into digits.
                shifts.Add(shift);
            }

            line.Payline = new Payline(this.Config.ReelCount, this.Config.VisibleSymbolsPerReel);

            bool[] mask = new bool[this.Config.VisibleSymbolsPerReel];
            // The payline mask marks only the middle row of every reel. With 3 visible symbols,
            // row 1 is marked.
            mask[middle] = true;

            MachineMask all = line.Payline.Mask;
            for (int i = 0; i < this.Config.ReelCount; i++)
            {
                all[i] = new ReelMask(mask);
            }

            return line;
        }

        /// <summary>
        /// returns the symbol thats at a reel/stop combination
        /// </summary>
        private WeightedSymbol GetSymbolAtPosition(int position, int reel)
        {
            int totalSymbols = this.Config.Layout[reel].Count;
            // A negative position is corrected by one reel length only. Callers pass offsets of a
            // few stops, so -1 on a 20-stop reel becomes 19.
            if (position < 0)
                position += totalSymbols;
            else if (position >= this.Config.Layout[reel].Count)
                position %= totalSymbols;

            return this.Config.Layout[reel][position];
        }

        /// <summary>
        /// Given a loss config, see if we a near miss result
        /// </summary>
        private bool IsNearMiss(int index, SingleLineLossConfig config, out SLNearHitHint hint)
        {
            hint = null;
            List<int> reelPosition = IndexToReelPosition(index, new List<int>(new int[ReelCount]));
            PaylineSymbols partialPayline = ReelPositionToPartialPayline(reelPosition);

            // Line near misses move a reel one stop. Scatter near misses move two, which brings a
            // symbol two rows away into the three rows that scatters count.
            int positionShiftOfReel = 1;
            bool scatter = false;

            if (config.Payout.Type == "Scatter")
            {
                positionShiftOfReel = 2;
                scatter = true;
            }

            // Go right to left, and start looking for a reel to move up or down to make the match.
            for (int j = ReelCount-1; j >= 0; j--)
            {          
                //shift this reel down positionShiftOfReel (right to left - reel.pos = reel.pos-positionShiftOfReel)
                OffsetPayline(partialPayline, reelPosition, j, -1 * positionShiftOfReel);
                if (scatter)
                {
                    // Rebuilt from the shifted stops because scatter matches look at the whole
                    // visible window, not the single payline.
                    MachineSymbols finalMachineSymbols = ReelPositionToMachineSymbols(reelPosition);
                    FilterMachineSymbolsForScatter(finalMachineSymbols);
                    List<SymbolWithPosition> matches = (config.Payout as ScatterPayout).GetScatterMatches(finalMachineSymbols);

                    if (matches != null)
                    {
                        hint = new SLNearHitHint(config, index, j, true, partialPayline);
                        return true;
                    }
                }
                else if (config.MatchesLine(partialPayline))
                {
                    hint = new SLNearHitHint(config, index, j, true, partialPayline);
                    return true;
                }

                //shift this reel up positionShiftOfReel positionShiftOfReels (right to left -> reel.pos = reel.pos+positionShiftOfReel)
                OffsetPayline(partialPayline, reelPosition, j, 2 * positionShiftOfReel);
                if (scatter)
                {
                    MachineSymbols finalMachineSymbols = ReelPositionToMachineSymbols(reelPosition);
                    FilterMachineSymbolsForScatter(finalMachineSymbols);
                    List<SymbolWithPosition> matches = (config.Payout as ScatterPayout).GetScatterMatches(finalMachineSymbols);

                    if (matches != null)
                    {
                        hint = new SLNearHitHint(config, index, j, false, partialPayline);
                        return true;
                    }
                }
                else if (config.MatchesLine(partialPayline))
                {
                    hint = new SLNearHitHint(config, index, j, false, partialPayline);
                    return true;
                }

                //shift this reel back to where it was before we started
                OffsetPayline( partialPayline, reelPosition, j, -1 * positionShiftOfReel);
            }

            return false;
        }

        /// <summary>
        /// Looks through our machine payouts list for any that hit on the specified payline, returns the ones that match
        /// </summary>
        private List<SingleLinePayoutConfig> FindPayouts(PaylineSymbols payline, List<int> reelPosition)
        {
            List<PaylineSymbols> lines = new List<PaylineSymbols>();
            List<SingleLinePayoutConfig> matchedPayouts = new List<SingleLinePayoutConfig>();
            MachineSymbols machineSymbols = null;

            // Each resolved mystery line is matched on its own, so one payout config can appear in
            // the result once for every line it matches.
            if (ContainsMysterySymbol(payline))
            {
                lines.AddRange(GetMysterySymbolCombinations(payline));
            }
            else
            {
                lines.Add(payline);
            }
            foreach (PaylineSymbols line in lines)
            {
                for (int k = 0; k < LocalConfig.LinePayouts.Count; k++)
                {
                    SingleLinePayoutConfig config = LocalConfig.LinePayouts[k];
                    if (config.Payout is LinePayout)
                    {
                        if ((config.Payout as LinePayout).LineMatches(line)) matchedPayouts.Add(config);
                    }
                    else if (config.Payout is ScatterPayout)
                    {
                        // The scatter window is built once per call, when the first scatter payout
                        // is checked, and reused. It depends only on the stops, not on the
                        // resolved mystery line.
                        if (machineSymbols == null) 
                        {
                            machineSymbols = ReelPositionToMachineSymbols(reelPosition);
                            FilterMachineSymbolsForScatter(machineSymbols);
                        }
                        List<SymbolWithPosition> matches = (config.Payout as ScatterPayout).GetScatterMatches(machineSymbols);

                        if (matches != null) matchedPayouts.Add(config);
                    }
                }
            }
            return matchedPayouts;
        }

        /// <summary>
        /// Offsets a single reels position within reels index array, and updates the payline with the symbol at the new stop position on that reel
        /// </summary>
        private void OffsetPayline(PaylineSymbols payline, List<int> reels, int reel, int amount)
        {
            OffsetSingleReel(reels, reel, amount);
            // Keeps the payline symbol in step with the moved stop. Without this, the match test
            // would see the old symbol.
            payline[reel].Symbol = GetSymbolAtPosition(reels[reel], reel).Symbol;
        }

        /// <summary>
        /// Offsets a single reel in a reel index array by amount, handles wrapping around
        /// </summary>
        private List<int> OffsetSingleReel(List<int> reels, int reel, int amount)
        {
            int totalSymbols = LocalConfig.Layout[reel].Count;
            // Wraps only once, so the amount must be smaller than the reel length.
            reels[reel] = reels[reel] + amount;
            if (reels[reel] < 0) reels[reel] = reels[reel] + totalSymbols;
            else if (reels[reel] >= totalSymbols) reels[reel] = reels[reel] - totalSymbols;

            return reels;
        }

        /// <summary>
        /// Given a list of reel stops, spits out any winning payouts
        /// </summary>
        public Winning[] GetWinningsForStop(List<int> finalPosition)
        {
            int mid = this.Config.VisibleSymbolsPerReel / 2;
            // Undoes OffsetToCenter by moving the displayed top row back to the payline row.
            List<int> position = OffsetReelPosition(finalPosition, mid);

            // Get the symbol positions at that final index
            List<int> shifts;
            PaylineSymbols payline = ReelPositionToSinglePayline(position, out shifts);

            List<SingleLinePayoutConfig> matches = FindPayouts(payline, position);
            return (from c in matches
                    select new WinningLine()
                    {
                        Payout = c.Payout,
                        Symbols = payline,
                        Payline = payline.Payline,
                        Multiplier = payline.GetMultiplierTotal(this.Config),
                    }).ToArray();
        }

        public Dictionary<string, List<List<string>>> GetBucketSummary()
        {
            Dictionary<string, List<List<string>>> result = new Dictionary<string, List<List<string>>>();


            List<string> payoutHeaders = new List<string>() {"Payout", "Overall Hit %", "StandardHit", "Wild Hits..." };
            List<List<string>> payoutLines = new List<List<string>>();

            payoutLines.Add(payoutHeaders);

            foreach (SingleLinePayoutConfig payout in LocalConfig.LinePayouts)
            {
                List<string> payoutLine = new List<string>();
                // Payouts with no overall chance get no summary row.
                if (payout.OverallHit <= 0) continue;

                payoutLine.Add(payout.Payout.ToString());
                payoutLine.Add(payout.OverallHit.ToString("P6"));

                if (!WinBuckets.ContainsKey(payout))
                {
                    payoutLine.Add("");
                }
                else
                {
                    WinBucket bucket = WinBuckets[payout];

                    if (payout.StandardHit > 0)
                    {

                        for (int i = 0; i < payout.ShiftBuckets.Length; i++)
                        {
                            if (payout.ShiftBuckets[i] > 0)
                            {
                                ShiftChance sc = (ShiftChance)i;

                                int count = 0;
                                if (bucket.StandardWin.ContainsKey(sc))
                                {
                                    count = bucket.StandardWin[sc].Count;
                                }
                                payoutLine.Add(string.Format("{0} = {1}", sc.ToString(), count));
                            }
                        }
                    }
                    else
                    {
                        payoutLine.Add("No standard hit chance");
                    }

                    // Wild multipliers are listed in ascending order so summary columns are stable
                    // between runs.
                    List<int> wildMults = bucket.WinWithWild.Keys.ToList();
                    wildMults.Sort();

                    foreach (int wildMult in wildMults)
                    {
                        for (int i = 0; i < payout.ShiftBuckets.Length; i++)
                        {
                            if (payout.ShiftBuckets[i] > 0)
                            {
                                ShiftChance sc = (ShiftChance)i;

                                int count = 0;
                                if (bucket.WinWithWild[wildMult].ContainsKey(sc))
                                {
                                    count = bucket.WinWithWild[wildMult][sc].Count;
                                }
                                payoutLine.Add(string.Format("Wildx{2} {0} = {1}", sc.ToString(), count, wildMult));
                            }
                        }
                    }
                }

                payoutLines.Add(payoutLine);
            }

            result["wins"] = payoutLines;

            List<List<string>> lossLines = new List<List<string>>();
            lossLines.Add(new List<string>() { "Payout", "Chance", "PatternMatch", "Count" });
            if (LocalConfig.LossConfigs != null)
            {
                foreach (SingleLineLossConfig lc in LocalConfig.LossConfigs)
                {
                    if (!LossBuckets.ContainsKey(lc)) continue;

                    List<string> lossLine = new List<string>();
                    lossLine.Add(lc.Payout.ToString());
                    lossLine.Add(lc.LossChance.ToString("P6"));
                    lossLine.Add(lc.OptionalPatternType.ToString());

                    LossBucket lb = LossBuckets[lc];
                    // A loss row counts no-wild and all wild combinations together.
                    int lossCount = lb.NoWild.SumOfStops();

                    foreach (KeyValuePair<int, ShiftBucket<LossInfo>> kv in lb.WithWild)
                    {
                        lossCount += kv.Value.SumOfStops();
                    }

                    lossLine.Add(lossCount.ToString());

                    lossLines.Add(lossLine);
                }
            }

            result["losses"] = lossLines;

            List<List<string>> utterLossLines = new List<List<string>>();
            utterLossLines.Add(new List<string>(){"Utter Loss Count:", CompleteLosses.Count.ToString()});
            result["utterloss"] = utterLossLines;

            return result;
        }

        private void PopulateShifts(int index, ResultsFileEntry fileEntry)
        {
            List<int> shifts;
            ReelPositionToSinglePayline(IndexToReelPosition(index, new List<int>(new int[ReelCount])), out shifts);
            fileEntry.PopulateShiftMasks(shifts);
        }

        /// <summary>
        /// Builds out the file that is used to do random, weighted but 100% accurate results
        /// </summary>
        public void GenerateResultsFile(string path)
        {
            // Weights are chances scaled by 1e9 and shared equally across the combinations in a
            // bucket. A loss chance of 0.3, a NoWild of 0.5, a shift share of 0.4 and 10
            // combinations give 0.3 * 0.5 * 0.4 * 1e9 / 10 = 6,000,000.
            double precisionFactor = 1000000000;
            List<ResultsFileEntry> results = new List<ResultsFileEntry>();

            double percentRemaining = 1f;
            double percentSpent = 0f;
            foreach (KeyValuePair<SingleLineLossConfig, LossBucket> kv in LossBuckets)
            {
                double lossChance = kv.Key.LossChance;

                // Each loss and payout chance is taken from 1. What is left becomes the total
                // weight of the complete losses.
                percentRemaining -= lossChance;

                double firstDivisor = kv.Key.NoWild;
                percentSpent = 0f;
                foreach (KeyValuePair<ShiftChance, List<LossInfo>> ks in kv.Value.NoWild)
                {
                    if (ks.Value.Count > 0)
                    {
                        percentSpent += kv.Key.ShiftBuckets[(int)ks.Key];
                    }
                }

                foreach (KeyValuePair<ShiftChance, List<LossInfo>> ks in kv.Value.NoWild)
                {
                    // Divides by the chances of non-empty shift buckets only, so the share of
                    // empty ones goes to the rest. Chances of 0.5, 0.3 and 0.2, with the 0.2
                    // bucket empty, become 0.625 and 0.375.
                    double splitChance = kv.Key.ShiftBuckets[(int)ks.Key] / percentSpent;
                    if (splitChance <= 0) splitChance = 0;

                    foreach (LossInfo ind in ks.Value)
                    {
                        ResultsFileEntry rfe = new ResultsFileEntry();
                        // A NoWild of 0 is treated as 1, so these losses weigh by loss chance and
                        // shift share alone.
                        if (firstDivisor == 0)
                        {
                            firstDivisor = 1;
                        }
                        // Convert.ToInt32 rounds to the nearest integer, with halves going to
                        // even, and throws if the value does not fit in an int.
                        rfe.Weight = Convert.ToInt32(lossChance * firstDivisor * splitChance * precisionFactor / ks.Value.Count);
                        rfe.Index = ind.Index;
                        PopulateShifts(ind.Index, rfe);

                        results.Add(rfe);
                    }
                }

                foreach (KeyValuePair<int, ShiftBucket<LossInfo>> mult in kv.Value.WithWild)
                {
                    // Wild multipliers are compared with the int bucket key. A multiplier with no
                    // config gets chance 0, so its entries get weight 0.
                    WildPayout wild = kv.Key.WildChances.Find(w => w.Multiplier == mult.Key);

                    double wildResult = 0f;
                    if (wild != null)
                    {
                        wildResult = wild.Chance;
                    }
                    percentSpent = 0f;
                    foreach (KeyValuePair<ShiftChance, List<LossInfo>> ks in mult.Value)
                    {
                        if (ks.Value.Count > 0)
                        {
                            percentSpent += kv.Key.ShiftBuckets[(int)ks.Key];
                        }
                    }

                    foreach (KeyValuePair<ShiftChance, List<LossInfo>> ks in mult.Value)
                    {
                        double splitChance = kv.Key.ShiftBuckets[(int)ks.Key] / percentSpent;
                        if (splitChance <= 0) splitChance = 0;

                        foreach (LossInfo ind in ks.Value)
                        {
                            ResultsFileEntry rfe = new ResultsFileEntry();
                            rfe.Weight = Convert.ToInt32((lossChance * wildResult * splitChance) * precisionFactor / ks.Value.Count);
                            rfe.Index = ind.Index;
                            PopulateShifts(ind.Index, rfe);

                            results.Add(rfe);
                        }
                    }
                }
            }

            foreach (KeyValuePair<SingleLinePayoutConfig, WinBucket> kv in WinBuckets)
            {
                double percentHit = kv.Key.OverallHit;
                percentRemaining -= percentHit;

                double firstDivisor = kv.Key.StandardHit;
                percentSpent = 0f;
                foreach (KeyValuePair<ShiftChance, List<int>> ks in kv.Value.StandardWin)
                {
                    if (ks.Value.Count > 0)
                    {
                        percentSpent += kv.Key.ShiftBuckets[(int)ks.Key];
                    }
                }

                foreach (KeyValuePair<ShiftChance, List<int>> ks in kv.Value.StandardWin)
                {
                    // A shift with no chance gets a split of 0, so its combinations are written
                    // with weight 0.
                    double splitChance = kv.Key.ShiftBuckets[(int)ks.Key] / percentSpent;
                    if (splitChance <= 0) splitChance = 0;

                    foreach (int ind in ks.Value)
                    {
                        ResultsFileEntry rfe = new ResultsFileEntry();
                        rfe.Weight = Convert.ToInt32((percentHit * firstDivisor * splitChance) * precisionFactor / ks.Value.Count);
                        rfe.Index = ind;

                        List<int> shifts;
                        List<int> indexes = new List<int>(new int[ReelCount]);
                        PaylineSymbols payline = ReelPositionToSinglePayline(IndexToReelPosition(ind, indexes), out shifts);
                        rfe.PopulateShiftMasks(shifts);

                        // Standard wins write the base amount, with no wild multiplier.
                        rfe.Winnings = new List<Resource>() { new Resource() { Name = kv.Key.Payout.RewardType, Count = kv.Key.Payout.Amount } };
                        rfe.WinMask = 0;

                        foreach(SymbolWithPosition sp in payline)
                        {
                            // One decimal digit per reel, from the first reel to the last. Matches
                            // on reels 1 and 3 of three give 101, so an int holds at most nine
                            // reels.
                            rfe.WinMask *= 10;
                            if (kv.Key.Payout.GetMatchingSymbols().Contains(sp.Symbol) || sp.Symbol.IsWild())
                            {
                                rfe.WinMask += 1;
                            }
                        }

                        foreach (ReplayPayout replayResult in kv.Key.ReplayChances)
                        {
                            if (replayResult.ReplayCount > 0)
                            {
                                // Replay chances are stored times 1000, so 0.05 becomes 50.
                                // Replays with count 0 are left out.
                                rfe.ReplayChances.Add(Convert.ToInt32(replayResult.Chance * 1000f));  // 1000 to make one digit past a decimal
                            }
                        }

                        results.Add(rfe);
                    }
                }

                foreach (KeyValuePair<int, ShiftBucket<int>> mult in kv.Value.WinWithWild)
                {
                    WildPayout wild = kv.Key.WildChances.Find(w => w.Multiplier == mult.Key);

                    double wildResult = 0f;
                    if (wild != null)
                    {
                        wildResult = wild.Chance;
                    }
                    percentSpent = 0f;
                    foreach (KeyValuePair<ShiftChance, List<int>> ks in mult.Value)
                    {
                        if (ks.Value.Count > 0)
                        {
                            percentSpent += kv.Key.ShiftBuckets[(int)ks.Key];
                        }
                    }

                    foreach (KeyValuePair<ShiftChance, List<int>> ks in mult.Value)
                    {
                        double splitChance = kv.Key.ShiftBuckets[(int)ks.Key] / percentSpent;
                        if (splitChance <= 0) splitChance = 0;

                        foreach (int ind in ks.Value)
                        {
                            ResultsFileEntry rfe = new ResultsFileEntry();
                            rfe.Weight = Convert.ToInt32((percentHit * wildResult * splitChance) * precisionFactor / ks.Value.Count);
                            rfe.Index = ind;

                            List<int> shifts;
                            List<int> indexes = new List<int>(new int[ReelCount]);
                            PaylineSymbols payline = ReelPositionToSinglePayline(IndexToReelPosition(ind, indexes), out shifts);
                            
                            if (kv.Key.Payout.FixedPayout)
                            {
                                rfe.Winnings = new List<Resource>() { new Resource() { Name = kv.Key.Payout.RewardType, Count = kv.Key.Payout.Amount } };
                            }
                            else
                            {
                                // Only non-fixed payouts are multiplied by the wild key. With an
                                // amount of 10 and key 3, the entry wins 30.
                                rfe.Winnings = new List<Resource>() { new Resource() { Name = kv.Key.Payout.RewardType, Count = kv.Key.Payout.Amount* mult.Key } };
                            }
                                

                            rfe.WinMask = 0;
                            foreach (SymbolWithPosition sp in payline)
                            {
                                rfe.WinMask *= 10;
                                if (kv.Key.Payout.GetMatchingSymbols().Contains(sp.Symbol) || sp.Symbol.IsWild())
                                {
                                    rfe.WinMask += 1;

                                    // If there is a mystery stop we need to build out the entire mystery symbol chain for the client to build itself
                                    if (sp.Symbol.IsWild() && sp.Symbol.IsMysteryWild())
                                    {
                                        if (MysteryPossibilities.ContainsKey(ind) && wild != null)
                                        {
                                            List<PaylineSymbols> lines = MysteryPossibilities[ind][(int)wild.Multiplier];
                                            PaylineSymbols firstLine = lines[0];
                                            // Writes the multipliers of the first three payline
                                            // symbols of the first resolved line, so this format
                                            // covers three reels.
                                            rfe.MysteryWild = ":MW=" + firstLine[0].Symbol.Multiplier + "," + firstLine[1].Symbol.Multiplier + "," + firstLine[2].Symbol.Multiplier;
                                        }
                                        else
                                        {
                                            // The blank entry still goes into the list, with index
                                            // 0, weight 0 and no winnings.
                                            rfe = new ResultsFileEntry(); // discard the results file entry by making a new clean one - if the wild isnt mystery, it cant find a real mystery stop
                                        }
                                    }
                                        
                                }
                            }

                            PopulateShifts(ind, rfe);
                            
                            foreach (ReplayPayout replayResult in kv.Key.ReplayChances)
                            {
                                if (replayResult.ReplayCount > 0)
                                {
                                    rfe.ReplayChances.Add(Convert.ToInt32(replayResult.Chance * 1000f));  // 1000 to make one digit past a decimal
                                }
                            }

                            results.Add(rfe);
                        }
                    }
                }
            }

            foreach (int ind in CompleteLosses)
            {
                ResultsFileEntry rfe = new ResultsFileEntry();
                // The remaining share is split equally. With 0.4 left and 1000 complete losses,
                // each gets 400,000.
                rfe.Weight = Convert.ToInt32((percentRemaining * precisionFactor) / CompleteLosses.Count);
                rfe.Index = ind;
                PopulateShifts(ind, rfe);

                results.Add(rfe);
            }

            // Entries are written in ascending combination index order. An index can appear more
            // than once when it sits in several buckets.
            results.Sort(delegate(ResultsFileEntry a, ResultsFileEntry b) { return a.Index.CompareTo(b.Index); });

            ASCIIEncoding ae = new ASCIIEncoding();

            // Results.dat is overwritten on every run.
            using (FileStream output = new FileStream(path + "/Results.dat", FileMode.Create))
            {
                foreach (ResultsFileEntry entry in results)
                {
                    var bytes = ae.GetBytes(entry.GetFileString());
                    output.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// The type of machine can be many things ie multiple machines are part of a station.. as they all have the same odds but a different face
        /// an example would be Baseball Monkey 1 and Baseball Monkey 2 are the same machine from a processing point of view, but have different themes and images
        /// generaly speaking when looking for a specific slot machine the lookup is done on this machine category
        /// </summary>
        public string GetMachineIdentifier()
        {
            return LocalConfig.MachineCategory;
        }

        /// <summary>
        /// Finds and returns a feature thats a child the type specified,
        /// if none found return null
        /// </summary>
        public T GetFeature<T>() where T : ISlotFeature
        {
            // Type matching uses IsAssignableFrom, so asking for a base type returns the first
            // feature derived from it.
            if (Features == null) return default(T);
            Type search = typeof(T);

            return (T)(object)Features.FirstOrDefault(o => search.IsAssignableFrom(o.GetType()));
        }

        /// <summary>
        /// Adds a feature that will be called in the spin
        /// </summary>
        public void AddFeature(ISlotFeature feature)
        {
            // Null features are ignored so Spin can call every feature without a check.
            if (feature != null)
            {
                Features.Add(feature);
            }
        }
        #endregion

        #region Dictionary and Structure Helpers

        /// <summary>
        /// A wild multiplier bucket is a dictionary with the wild multiplier as a key, and then a shift bucket split into the possible shift chances for that wild multiplier hit
        /// </summary>
        public class WildMultiplierBucket<T> : Dictionary<int, ShiftBucket<T>>
        {
        }

        /// <summary>
        /// Simple struct for containing a win
        /// </summary>
        public class WinBucket
        {
            public WinBucket()
            {
                StandardWin = new ShiftBucket<int>();
                WinWithWild = new WildMultiplierBucket<int>();
            }

            /// <summary>
            /// Wins that dont involve a wild at all
            /// </summary>
            public ShiftBucket<int> StandardWin { get; set; }

            /// <summary>
            /// Each WinWithWild represents the win that has each specific multiplier
            /// </summary>
            public WildMultiplierBucket<int> WinWithWild { get; set; }
        }

        private class LossBucket
        {
            public LossBucket()
            {
                NoWild = new ShiftBucket<LossInfo>();
                WithWild = new WildMultiplierBucket<LossInfo>();
            }

            public WildMultiplierBucket<LossInfo> WithWild { get; set; }

            public ShiftBucket<LossInfo> NoWild { get; set; }
        }

        /// <summary>
        /// A bucket of reel stop combinations/results/indexes split into each shift chance each different win can have
        /// </summary>
        public class ShiftBucket<T> : Dictionary<ShiftChance, List<T>>
        {
            public ShiftChance GetRandomExistingShift(int randomNumber)
            {
                List<ShiftChance> keys = Keys.ToList();
                // Starts at a key chosen by the random number and goes round to the first
                // non-empty list. If all are empty, it returns the starting key. The bucket must
                // have at least one key.
                int offset = randomNumber % keys.Count;
                for (int i = 0; i < keys.Count; ++i)
                {
                    int index = (offset + i) % keys.Count;
                    if (this[keys[index]].Count > 0)
                    {
                        return keys[index];
                    }
                }

                return keys[offset];
            }

            /// <summary>
            /// Counts combinations across all shift buckets, including DontCare.
            /// </summary>
            public int SumOfStops()
            {
                var value = 0;
                foreach (KeyValuePair<ShiftChance, List<T>> kv in this)
                    value += this[kv.Key].Count;

                return value;
            }
        }

        //A loss info is the index of this loss and a possible HintNearHit info, if this info says null for a HintNearHit but the config is NearHit, its not a NearHit result
        private class LossInfo
        {
            public LossInfo()
            {
            }

            public int Index { get; set; }
            public SLNearHitHint NearHitHint { get; set; }
        }

        /// <summary>
        /// Simple struct for containing a payout amount and all the various shift chances in an array
        /// </summary>
        public class PayoutBucket
        {
            public PayoutBucket()
            {
            }
            public SingleLinePayoutConfig Payout { get; set; }
            public SingleLineLossConfig Loss { get; set; }
            public double Percent { get; set; }
            public bool IsLoss { get; set; }
        }

        /// <summary>
        /// Used by build results file for sorting
        /// </summary>
        private class ResultsFileEntry
        {
            public int Index = 0;
            public int Weight = 0;
            public int WinMask = 0;
            public int AnticipationMask = 0;
            public int ShiftUpMask = 0;
            public int ShiftDownMask = 0;
            public List<Resource> Winnings = new List<Resource>();
            public List<int> ReplayChances = new List<int>();
            public string MysteryWild = "";
            public ResultsFileEntry()
            {
            }

            public ResultsFileEntry Clone()
            {
                // The Winnings and ReplayChances lists are shared with the copy, and MysteryWild
                // keeps its default.
                return new ResultsFileEntry()
                {
                    Index = this.Index,
                    Weight = this.Weight,
                    WinMask = this.WinMask,
                    AnticipationMask = this.AnticipationMask,
                    ShiftUpMask = this.ShiftUpMask,
                    ShiftDownMask = this.ShiftDownMask,
                    Winnings = this.Winnings,
                    ReplayChances = this.ReplayChances,
                };
            }

            /// <summary>
            /// Returns a string representation of our self, format of the string is defined by represetnation/serverside compute
            /// </summary>
            public string GetFileString()
            {
                // The format is index:weight:winmask:anticipation:shiftup:shiftdown:winnings, then
                // the optional replay and mystery parts, one line per entry.
                return string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}{7}{8}\n", Index, Weight, WinMask, AnticipationMask, ShiftUpMask, ShiftDownMask,
                                                                          GenerateWinningsString(), GenerateReplayChances(), GenerateMysteryWild());
            }

            private string GenerateWinningsString()
            {
                // With no winnings, "0" is written as the winnings field.
                if (Winnings.Count == 0) return "0";
                string output = "";
                foreach (Resource winning in Winnings)
                {
                    string res = "";
                    switch (winning.Name)
                    {
                        case "Credits":
                            res = "0";
                            break;
                        case "Bonus":
                            res = "1";
                            break;
                        case "FreeSpin":
                            res = "2";
                            break;
                        default:
                            res = "3";
                            // Resource names other than the three listed are left out of the
                            // string. continue skips the append.
                            continue;
                    }

                    if (!String.IsNullOrEmpty(output))
                    {
                        output += ",";
                    }
                    output += res + "=" + winning.Count;
                }

                return output;
            }

            private string GenerateMysteryWild()
            {
                return MysteryWild;
            }

            private string GenerateReplayChances()
            {
                // Replay chances are written comma-separated after ":RP=". With none, the whole
                // section is left out.
                string output = ":RP=";
                if (ReplayChances.Count > 0)
                {
                    int runningCount = 0;
                    foreach (int i in ReplayChances)
                    {
                        if (runningCount < ReplayChances.Count - 1) output += i + ",";
                        else output += i;
                        ++runningCount;
                    }
                }
                else
                {
                    output = "";
                }
                return output;
            }

            /// <summary>
            /// Takes a list of shifts and stuffs them into the 2 shift mask ints
            /// </summary>
            public void PopulateShiftMasks(List<int> shifts)
            {
                ShiftDownMask = 0;
                ShiftUpMask = 0;

                // One digit per reel, as in WinMask. Shifts of [-1, 0, 1] give ShiftDownMask 100
                // and ShiftUpMask 1.
                for (int i = 0; i < shifts.Count; ++i)
                {
                    ShiftDownMask *= 10;
                    ShiftUpMask *= 10;

                    if (shifts[i] < 0)
                    {
                        ShiftDownMask += 1;
                    }
                    else if (shifts[i] > 0)
                    {
                        ShiftUpMask += 1;
                    }
                }
            }
        }

        /// <summary>
        /// A near hit hint, this is the actual hint for how to HypeHint a near hit for a loss spin
        /// </summary>
        private class SLNearHitHint
        {
            public SLNearHitHint()
            {
            }
            public SLNearHitHint(SingleLineLossConfig lossConfig, int index, int reelIndex, bool downward, PaylineSymbols hitPayline)
            {
                LossConfig = lossConfig;
                Index = index;
                ReelIndex = reelIndex;
                Downward = downward;
                PaylineHitting = hitPayline;
            }

            /// <summary>
            /// The loss config that the near hit was generated for
            /// </summary>
            public SingleLineLossConfig LossConfig { get; set; }

            /// <summary>
            /// The index on which this near hit spin should work
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// The reel to use
            /// </summary>
            public int ReelIndex { get; set; }

            /// <summary>
            /// Downward or Upward hint?
            /// </summary>
            public bool Downward { get; set; }

            /// <summary>
            /// The payline of the near hit, the game can use this to display payline or scatter type anims
            /// </summary>
            public PaylineSymbols PaylineHitting { get; set; }
        }

        #endregion
    }
}
