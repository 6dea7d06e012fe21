/*
 * Drives one scripted run in two phases that share the UserManager user. Main first seeds that
 * user, a server reward link and the Facebook deferred link URL. It then builds every component
 * under the inactive Scene root, switches the root on, steps 56 frames of 0.1 s and prints what
 * the components hold. SpinMachine then assembles a three-reel single-line machine in code, spins
 * it eight times for the same user and prints each line, its winnings and the credits. Data read
 * at start-up is set before Scene is activated, and the dialog and tooltip are driven only once
 * the first frame has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Engine;
using Facebook.Unity;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the objects a scene would hold, with their fields set as the
/// inspector would, feeds the stand-ins (a server link reward, a deferred link, challenges), runs
/// frames for a few seconds and prints what the objects show. Then spins a small machine.
/// </summary>
static class Program
{
    // Everything is built under this inactive root, so Awake runs once the fields are set.
    static readonly GameObject Scene = new GameObject("Scene");

    /// <summary>
    /// With no parent, the new object goes straight under Scene, so everything built here stays
    /// inactive in the hierarchy until Scene is switched on.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent ?? Scene.transform;
        return go.AddComponent<T>();
    }

    static void Main()
    {
        // The static initializer has already created Scene, and it must be switched off before the
        // first Add so that no component wakes before its fields are filled.
        Scene.SetActive(false);
        // GetTempFileName gives a fresh, unique file, so this run's saves do not write to the
        // user.json path that LocalFilePersistence uses by default.
        PlatformConstants.Persistence = new IPersistence[] { new LocalFilePersistence { Path = System.IO.Path.GetTempFileName() } };

        // What the platform and the server would hand over.
        GameServer.AddRewardLink("welcome", "Credits", 250000, "Here are 250,000 free credits!");
        // This is set before Scene becomes active, so it is already in place when
        // PersistedLogicManager.Start calls IncentiveManager.Instance.CheckAppLink.
        FB.Mobile.DeferredAppLinkUrl = PlatformConstants.LINK_SCHEME + "://linkid/welcome";
        // This is the singleton's User, which the scene and SpinMachine both use, so every change
        // made here carries through the whole run.
        User user = UserManager.Instance.User;
        user.Level.LevelNum = 2;
        // Under ChallengeManager.GetBadges's filter, spin100 (Completed) and win10 (Failed) count
        // as finished, while bigwin counts as neither.
        user.Challenges["spin100"] = new ChallengeData { Key = "spin100", Badge = "badge_spin", Completed = true, CompletedTime = new DateTime(2026, 11, 2) };
        user.Challenges["win10"] = new ChallengeData { Key = "win10", Badge = "badge_win", Failed = true };
        // bigwin's Progress of 3 pairs with the goal of 5 registered under the same key just
        // below.
        user.Challenges["bigwin"] = new ChallengeData { Key = "bigwin", Badge = "badge_big", Progress = 3 };
        ChallengeManager.Instance.Challenges.Add(new Challenge("bigwin", 5));
        // The manager's list starts empty, so index 0 is the bigwin challenge just added.
        ChallengeManager.Instance.ActiveChallenge = ChallengeManager.Instance.Challenges[0];

        // The start and the slot machine screen.
        Add<PersistedLogicManager>("PersistedLogicManager");
        // PersistedLogicManager is added first because SlotMachineUI's Awake reads
        // PersistedLogicManager.Instance.UI, which exists only after PersistedLogicManager's own
        // Awake has run.
        SlotMachineUI machineUI = Add<SlotMachineUI>("SlotMachineUI");
        machineUI.CreditsText = Add<tk2dTextMesh>("Credits", machineUI.transform);
        machineUI.ExpText = Add<tk2dTextMesh>("Exp", machineUI.transform);

        // The badge dialog and its item prefab, kept under an inactive holder.
        GameObject prefabs = new GameObject("Prefabs");
        // This holder is a separate root, not under Scene, so activating Scene never wakes the
        // prefab item.
        prefabs.SetActive(false);
        BadgeUIItem item = Add<BadgeUIItem>("BadgeUIItem", prefabs.transform);
        item.Icon = Add<tk2dSprite>("Icon", item.transform);
        item.FinishedDateText = Add<tk2dTextMesh>("Date", item.transform);
        item.Button = Add<tk2dUIItem>("Button", item.transform);
        item.ProgressBar = Add<LoadingBar>("Progress", item.transform);
        item.ProgressBar.Label = Add<tk2dTextMesh>("Label", item.ProgressBar.transform);
        // Fill is a bare Transform with no parent; LoadingBar only ever scales it on x.
        item.ProgressBar.Fill = new GameObject("Fill").transform;
        BadgeUIDialog dialog = Add<BadgeUIDialog>("BadgeUIDialog");
        dialog.BadgeUIItemPrefab = item;
        dialog.ScrollingArea = Add<tk2dUIScrollableArea>("Scroll", dialog.transform);
        // This is a plain GameObject under the dialog, and the badge items are later read back
        // from its children.
        dialog.ScrollingPanel = new GameObject("Panel");
        dialog.ScrollingPanel.transform.parent = dialog.transform;
        dialog.ComingSoonText = Add<tk2dTextMesh>("ComingSoon", dialog.transform);
        dialog.CloseButton = Add<tk2dUIItem>("Close", dialog.transform);

        // The bet tooltip.
        BetTooltip tooltip = Add<BetTooltip>("BetTooltip");
        tooltip.RootTooltip = tooltip.gameObject;
        tooltip.DiamondCenteredText = Add<CenteredText>("DiamondCentered", tooltip.transform);
        // The chained assignment gives CenteredText the same mesh the tooltip writes to, so
        // Recenter measures that exact text. For example, 5 characters at the default CharWidth of
        // 1 put it at x = -2.5.
        tooltip.DiamondText = tooltip.DiamondCenteredText.TextMesh = Add<tk2dTextMesh>("Diamonds", tooltip.DiamondCenteredText.transform);
        tooltip.LevelCenteredText = Add<CenteredText>("LevelCentered", tooltip.transform);
        tooltip.LevelText = tooltip.LevelCenteredText.TextMesh = Add<tk2dTextMesh>("Level", tooltip.LevelCenteredText.transform);

        // Map pins for levels 1 to 3.
        List<tk2dSprite> pins = new List<tk2dSprite>();
        for (int level = 1; level <= 3; level++)
        {
            tk2dSprite pin = Add<tk2dSprite>("Pin" + level);
            // Each pin gets a level from 1 to 3, while the user was set to level 2.
            pin.gameObject.AddComponent<MapDot>().Level = level;
            pins.Add(pin);
        }

        // One object per tween effect.
        tk2dSprite faded = Add<tk2dSprite>("FadeIn");
        faded.gameObject.AddComponent<VFX_FadeIn>();
        tk2dSprite throb = Add<tk2dSprite>("Throb");
        VFX_Throb throbbing = throb.gameObject.AddComponent<VFX_Throb>();
        throbbing.MaxTransPercent = 80;
        throbbing.MinTransPercent = 20;
        VFX_Rotate rotate = Add<VFX_Rotate>("Rotate");
        VFX_ZoomIn zoom = Add<VFX_ZoomIn>("ZoomIn");
        // The zoom object starts at twice its size.
        zoom.transform.localScale = new Vector3(2, 2, 2);
        VFX_FrameConstruct frame = Add<VFX_FrameConstruct>("Frame");
        frame.LeftCursor = Add<tk2dSprite>("LeftCursor", frame.transform).gameObject;
        frame.RightCursor = Add<tk2dSprite>("RightCursor", frame.transform).gameObject;
        frame.FrameLineTop = Add<tk2dClippedSprite>("Top", frame.transform).gameObject;
        frame.FrameLineBottom = Add<tk2dClippedSprite>("Bottom", frame.transform).gameObject;
        frame.FrameLineVerticals = Add<tk2dSlicedSprite>("Verticals", frame.transform).gameObject;
        GameObject slide = new GameObject("Slide");
        slide.transform.parent = Scene.transform;
        // The tween is created while Slide is still inactive and before VFX_TweenOnActivate is
        // added. Its end position (0, 100, 0) can be compared with the printed slide position.
        HOTween.To(slide.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 100, 0)));
        slide.AddComponent<VFX_TweenOnActivate>();

        // Only Scene's subtree is switched on; the Prefabs root stays inactive.
        Scene.SetActive(true);

        // Unity's frames, in real time (the tooltip times itself by the clock).
        for (int frameNumber = 0; frameNumber < 56; frameNumber++)
        {
            // The dialog and tooltip are driven on the second pass, so one full frame, and with it
            // every Start, has already run.
            if (frameNumber == 1)
            {
                dialog.Init("example");
                tooltip.ShowLevel(user.Level.LevelNum, 1500);
            }
            // 56 frames of 0.1 s cover 5.6 s of frame time, and the 100 ms sleep below keeps the
            // wall clock, which the tooltip uses, roughly in step.
            Time.RunFrame(0.1f);
            // The prints come after frames 1 to 5 and after frames 1 to 25, about 0.5 s and 2.5 s
            // after ShowLevel.
            if (frameNumber == 5 || frameNumber == 25)
            {
                // This prints whichever text is on show: the diamond text while its centred holder
                // is active, otherwise the level text.
                Console.WriteLine("tooltip: " + (tooltip.DiamondCenteredText.gameObject.activeSelf ? tooltip.DiamondText.text : tooltip.LevelText.text) + ", scale " + tooltip.transform.localScale);
            }
            Thread.Sleep(100);
        }

        Console.WriteLine("credits shown: " + machineUI.CreditsText.text + ", exp shown: " + machineUI.ExpText.text);
        // GetComponentsInChildren finds the items the dialog placed under ScrollingPanel. Each
        // item prints its date if that text is active, otherwise its progress label.
        foreach (BadgeUIItem badge in dialog.ScrollingPanel.transform.GetComponentsInChildren<BadgeUIItem>())
        {
            string text = badge.FinishedDateText.gameObject.activeSelf ? badge.FinishedDateText.text : badge.ProgressBar.Label.text;
            Console.WriteLine("badge " + badge.Icon.spriteName + " at " + badge.transform.localPosition + ": " + text);
        }
        Console.WriteLine("badge scroll length: " + dialog.ScrollingArea.ContentLength);
        // The last frame ends 5.5 s after ShowLevel, 3 s after the print at frame 25.
        Console.WriteLine("tooltip 3 s later: scale " + tooltip.transform.localScale);
        // A pin whose spriteName is still null prints as "dark".
        Console.WriteLine("map pins: " + string.Join(", ", pins.Select(p => p.name + "=" + (p.spriteName ?? "dark"))));
        Console.WriteLine("fade-in alpha " + faded.color.a + ", throb alpha " + throb.color.a + ", rotation " + rotate.transform.localRotation + ", zoom " + zoom.transform.localScale);
        // The frame fields hold GameObjects, so GetComponent is needed to reach the sprite
        // components.
        Console.WriteLine("frame: top " + frame.FrameLineTop.GetComponent<tk2dClippedSprite>().ClipRect + " at " + frame.FrameLineTop.transform.localPosition + ", verticals " + frame.FrameLineVerticals.GetComponent<tk2dSlicedSprite>().dimensions);
        Console.WriteLine("slide: " + slide.transform.localPosition);

        // The spins start from whatever User.Credits holds after the scene phase.
        SpinMachine(user);
    }

    /// <summary>
    /// A three-reel machine paying for three sevens (wilds x2 stand in), any seven-bar-cherries
    /// line and three bonus scatters, with near-hit losses.
    /// </summary>
    static void SpinMachine(User user)
    {
        Symbol seven = new Symbol { Name = "Seven" }, bar = new Symbol { Name = "Bar" }, cherries = new Symbol { Name = "Cherries" };
        Symbol blank = new Symbol { Name = "Blank" }, wild = new Symbol { Name = "Wild", Wild = true, Multiplier = 2 }, bonus = new Symbol { Name = "Bonus" };
        SingleLineSlotConfig config = new SingleLineSlotConfig { Name = "Example", MachineCategory = "Classic" };
        // The three reels have the same ten stops, with a blank between each pair of symbols, and
        // they share the Symbol instances. ShiftType is left null, so no stop pulls the payline.
        for (int i = 0; i < 3; i++)
        {
            WeightedReelLayout reel = new WeightedReelLayout();
            foreach (Symbol s in new[] { seven, blank, bar, blank, cherries, blank, wild, blank, bonus, blank }) reel.Add(new WeightedSymbol { Symbol = s });
            config.Layout.Add(reel);
        }
        config.Symbols.AddRange(new[] { seven, bar, cherries, blank, wild, bonus });
        config.LinePayouts.Add(new SingleLinePayoutConfig
        {
            OverallHit = 0.1, StandardHit = 0.5, Payout = new LinePayout { Symbols = { seven, seven, seven }, Count = 3, Amount = 100 },
            WildChances = { new WildPayout { Multiplier = 2, Chance = 0.3 }, new WildPayout { Multiplier = 4, Chance = 0.2 } },
        });
        // An UnorderedLinePayout, so one seven, one bar and one cherries pay 20 in any order.
        config.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 0.15, StandardHit = 1, Payout = new UnorderedLinePayout { Symbols = { seven, bar, cherries }, Count = 3, Amount = 20 } });
        config.LinePayouts.Add(new SingleLinePayoutConfig { OverallHit = 0.05, StandardHit = 1, Payout = new ScatterPayout { Symbols = { bonus }, Count = 3, Amount = 1, RewardType = "Bonus" } });
        // The loss config points at the same payout object as LinePayouts[0], the three-sevens
        // line.
        config.LossConfigs = new List<SingleLineLossConfig>
        {
            new SingleLineLossConfig { LossChance = 0.3, OptionalPatternType = SingleLineLossConfig.PatternType.NearHit, Payout = config.LinePayouts[0].Payout },
        };

        SingleLineSlotMachine machine = new SingleLineSlotMachine(config);
        // The same options object, and so the same PRNG, is reused for all eight spins, so the
        // generator's state carries on from one spin to the next.
        SpinOptions options = new SpinOptions { PRNG = new PRNG(7) };
        for (int i = 0; i < 8; i++)
        {
            Spin spin = machine.Spin(1000, user, options);
            // Index 1 of each reel's symbols is the one printed as that reel's part of the line.
            string line = string.Join(" ", spin.Result.MachineSymbols.Select(reel => reel[1].Name));
            string won = spin.Result.Winnings.Count == 0 ? "no win" : string.Join(", ", spin.Result.Winnings.Select(w => w.Payout + " x" + w.Multiplier));
            // A near-hit note is printed only when both HypeHint and its NearHit are present.
            string near = spin.Result.HypeHint != null && spin.Result.HypeHint.NearHit != null ? " (near hit on reel " + spin.Result.HypeHint.NearHit.ReelIndex + ")" : "";
            Console.WriteLine("spin " + (i + 1) + ": " + line + " -> " + won + near + "; credits " + user.Credits);
        }
    }
}
