/*
 * These tests cover the badge book dialog and its badge cells, the bet tooltip, how game events
 * are chosen and their times formatted, how modifiers are parsed and looked up, config lookup, and
 * the VFX components. Each one builds its objects through the Scene helper, which creates objects,
 * captures the log of an action and advances simulated frames. Objects are usually created
 * inactive, wired up and only then activated, so the components' activation code finds every
 * reference already set. UserManager, ChallengeManager and GameEventManager are shared singletons,
 * so the constructor clears what earlier tests left in them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Engine;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Every test shares this one user. Challenges written through Challenge stay on it until the
	/// constructor clears them.
	/// </summary>
	static User User => UserManager.Instance.User;

	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every test. Without it,
	/// challenges and events added by one test would change which badges and events the next one
	/// sees.
	/// </summary>
	public GameTests()
	{
		GameEventManager.Instance.ResetEvents();
		ChallengeManager.Instance.Challenges.Clear();
		ChallengeManager.Instance.ActiveChallenge = null;
		User.Challenges.Clear();
	}

	/// <summary>
	/// Turns a vector into a tuple so it can be compared with a tuple literal and a failure prints
	/// the three numbers.
	/// </summary>
	static (float, float, float) V(Vector3 v) => (v.x, v.y, v.z);

	// A badge cell as its prefab holds it; go must not be active yet.
	static BadgeUIItem BuildItem(GameObject go)
	{
		BadgeUIItem item = go.AddComponent<BadgeUIItem>();
		item.Icon = Scene.Add<tk2dSprite>("Icon", go);
		item.FinishedDateText = Scene.Add<tk2dTextMesh>("Date", go);
		item.ProgressBar = Scene.Add<LoadingBar>("Progress", go);
		// Label and Fill are children of the progress bar's own object. Fill is kept as a bare
		// Transform because the tests read its localScale.
		item.ProgressBar.Label = Scene.Add<tk2dTextMesh>("Label", item.ProgressBar.gameObject);
		item.ProgressBar.Fill = Scene.Object("Fill", item.ProgressBar.gameObject).transform;
		item.Button = Scene.Add<tk2dUIItem>("Button", go);
		return item;
	}

	/// <summary>
	/// Builds the cell while its object is inactive and activates it last, so activation code sees
	/// Icon, ProgressBar and Button already set.
	/// </summary>
	static BadgeUIItem Item()
	{
		GameObject go = Scene.Object("Badge", null, false);
		BadgeUIItem item = BuildItem(go);
		go.SetActive(true);
		return item;
	}

	/// <summary>
	/// The item template sits under a Prefabs object that is never activated and is not a child of
	/// ScrollingPanel. GetComponentsInChildren on the panel therefore finds only the cells the
	/// dialog itself created.
	/// </summary>
	static BadgeUIDialog Dialog()
	{
		GameObject go = Scene.Object("BadgeDialog", null, false);
		BadgeUIDialog dialog = go.AddComponent<BadgeUIDialog>();
		dialog.ScrollingArea = Scene.Add<tk2dUIScrollableArea>("Scroll", go);
		dialog.ScrollingPanel = Scene.Object("Panel", go);
		dialog.ComingSoonText = Scene.Add<tk2dTextMesh>("ComingSoon", go);
		dialog.CloseButton = Scene.Add<tk2dUIItem>("Close", go);
		dialog.BadgeUIItemPrefab = BuildItem(Scene.Object("BadgePrefab", Scene.Object("Prefabs", null, false)));
		go.SetActive(true);
		return dialog;
	}

	/// <summary>
	/// Stores the data in User.Challenges under key and replaces any earlier entry with the same
	/// key. The badge name is "badge_" plus the key, so assertions can tell cells apart by sprite
	/// name. CompletedTime is fixed so the date text checked in FinishedBadgeShowsItsDateOrFailed
	/// is predictable.
	/// </summary>
	static ChallengeData Challenge(string key, bool completed = false, bool failed = false, double progress = 0)
	{
		ChallengeData data = new ChallengeData { Key = key, Badge = "badge_" + key, Completed = completed, Failed = failed, CompletedTime = new DateTime(2024, 3, 7), Progress = progress };
		User.Challenges[key] = data;
		return data;
	}

	/// <summary>
	/// Eight finished challenges plus one active one with progress 1 give nine cells. The active
	/// challenge comes first, then the finished ones in reverse order of being added. Cells sit in
	/// columns 130 apart (x -195, -65, 65, 195) and in rows 130 apart going down, so the ninth
	/// wraps to a third row at y -260. That figure is also the expected ContentLength. The tilt
	/// depends only on the cell's index; index 8 repeats index 0's -2.3.
	/// </summary>
	[Fact]
	public void BadgeBookShowsActiveChallengeThenNewestBadgesInRowsOfFour()
	{
		for (int i = 1; i <= 8; i++) Challenge("c" + i, completed: true);
		Challenge("active", progress: 1);
		ChallengeManager.Instance.Challenges.Add(new Challenge("active", 10));
		ChallengeManager.Instance.ActiveChallenge = ChallengeManager.Instance.Challenges[0];
		BadgeUIDialog dialog = Dialog();

		string log = Scene.Log(() => dialog.Init("lobby"));

		BadgeUIItem[] items = dialog.ScrollingPanel.transform.GetComponentsInChildren<BadgeUIItem>();
		Assert.Equal(new[] { "active", "c8", "c7", "c6", "c5", "c4", "c3", "c2", "c1" }.Select(k => "badge_" + k), items.Select(i => i.Icon.spriteName));
		Assert.Equal(new[] { (-195f, 0f), (-65f, 0f), (65f, 0f), (195f, 0f), (-195f, -130f), (-65f, -130f), (65f, -130f), (195f, -130f), (-195f, -260f) },
			items.Select(i => (i.transform.localPosition.x, i.transform.localPosition.y)));
		Assert.Equal(new[] { -2.3f, 0.4f, -3.1f, 1.2f, 2.5f, -3.1f, 1.5f, -1.9f, -2.3f }, items.Select(i => i.Icon.transform.localRotation.eulerAngles.z));
		Assert.False(dialog.ComingSoonText.gameObject.activeSelf);
		Assert.Equal(260f, dialog.ScrollingArea.ContentLength);
		// Init's argument ends up as the source field of the stats event.
		Assert.Contains("Stats event challengeBookViewed {source=lobby}", log);
	}

	/// <summary>
	/// With no active challenge, Init must switch ComingSoonText on; the test hides it first to
	/// prove that. The grid moves down to y -40 at z -1. A failed challenge is still listed as a
	/// cell.
	/// </summary>
	[Fact]
	public void BadgeBookWithoutActiveChallengeShowsComingSoonAndMovesDown()
	{
		Challenge("c1", failed: true);
		BadgeUIDialog dialog = Dialog();
		dialog.ComingSoonText.gameObject.SetActive(false);

		dialog.Init("map");

		Assert.True(dialog.ComingSoonText.gameObject.activeSelf);
		BadgeUIItem item = Assert.Single(dialog.ScrollingPanel.transform.GetComponentsInChildren<BadgeUIItem>());
		Assert.Equal((-195f, -40f, -1f), V(item.transform.localPosition));
		Assert.Equal(90f, dialog.ScrollingArea.ContentLength);
	}

	[Fact]
	public void BadgeBookCloseButtonRaisesOnCloseAndCloses()
	{
		BadgeUIDialog dialog = Dialog();
		bool closed = false;
		dialog.OnClose += () => closed = true;

		// In the stub, Click just raises OnClick. The dialog is expected to raise its OnClose
		// event and deactivate its own object.
		dialog.CloseButton.Click();

		Assert.True(closed);
		Assert.False(dialog.gameObject.activeSelf);
	}

	/// <summary>
	/// A completed challenge shows its CompletedTime as month/day/two-digit year; a failed one
	/// shows "Failed". In both cases the progress bar is hidden and the icon stays fully opaque.
	/// </summary>
	[Theory]
	[InlineData(true, "03/07/24")]
	[InlineData(false, "Failed")]
	public void FinishedBadgeShowsItsDateOrFailed(bool completed, string text)
	{
		BadgeUIItem item = Item();

		item.Init(Challenge("c1", completed, !completed), 0);

		Assert.True(item.FinishedDateText.gameObject.activeSelf);
		Assert.Equal(text, item.FinishedDateText.text);
		Assert.False(item.ProgressBar.gameObject.activeSelf);
		Assert.Equal("badge_c1", item.Icon.spriteName);
		Assert.Equal(1f, item.Icon.color.a);
	}

	/// <summary>
	/// The challenge definition sets a goal of 8 and the data has progress 2. This gives the label
	/// "2 / 8" and a fill scale of 2/8 = 0.25. An unfinished badge's icon is dimmed to alpha
	/// 71/255. Index 3 gives the same 1.2 tilt as the fourth cell in the book. Clicking Button is
	/// passed on to the item's OnClick.
	/// </summary>
	[Fact]
	public void BadgeInProgressShowsProgressDimsTheIconAndClicks()
	{
		ChallengeManager.Instance.Challenges.Add(new Challenge("c1", 8));
		BadgeUIItem item = Item();
		bool clicked = false;
		item.OnClick += () => clicked = true;

		item.Init(Challenge("c1", progress: 2), 3);
		item.Button.Click();

		Assert.True(item.ProgressBar.gameObject.activeSelf);
		Assert.False(item.FinishedDateText.gameObject.activeSelf);
		Assert.Equal("2 / 8", item.ProgressBar.Label.text);
		Assert.Equal(0.25f, item.ProgressBar.Fill.localScale.x);
		Assert.Equal(71f / 255f, item.Icon.color.a);
		Assert.Equal(1.2f, item.Icon.transform.localRotation.eulerAngles.z);
		Assert.True(clicked);
	}

	/// <summary>
	/// "gone" has no definition in ChallengeManager and no badge image. Nothing is shown, SetSprite
	/// is never called (so spriteName stays null) and the alpha is left at 1.
	/// </summary>
	[Fact]
	public void BadgeWithoutDefinitionOrImageStaysBlank()
	{
		BadgeUIItem item = Item();
		ChallengeData data = Challenge("gone", progress: 2);
		data.Badge = null;

		item.Init(data, 0);

		Assert.False(item.ProgressBar.gameObject.activeSelf);
		Assert.False(item.FinishedDateText.gameObject.activeSelf);
		Assert.Null(item.Icon.spriteName);
		Assert.Equal(1f, item.Icon.color.a);
	}

	static BetTooltip Tooltip()
	{
		GameObject go = Scene.Object("BetTooltip", null, false);
		BetTooltip tooltip = go.AddComponent<BetTooltip>();
		tooltip.RootTooltip = Scene.Object("Root", go);
		tooltip.DiamondCenteredText = Scene.Add<CenteredText>("Diamonds", tooltip.RootTooltip);
		// The chained assignment makes DiamondText and the CenteredText's TextMesh the same
		// component, so text set through either one is what the CenteredText works with. The same
		// holds for LevelText below.
		tooltip.DiamondText = tooltip.DiamondCenteredText.TextMesh = Scene.Add<tk2dTextMesh>("Text", tooltip.DiamondCenteredText.gameObject);
		tooltip.LevelCenteredText = Scene.Add<CenteredText>("Level", tooltip.RootTooltip);
		tooltip.LevelText = tooltip.LevelCenteredText.TextMesh = Scene.Add<tk2dTextMesh>("Text", tooltip.LevelCenteredText.gameObject);
		go.SetActive(true);
		return tooltip;
	}

	/// <summary>
	/// ShowDiamonds formats the amount with a plus sign and thousands separators. The root starts
	/// at scale (0, 0, 1) and must reach full size within 0.3 simulated seconds. Hide shrinks it
	/// back in the same time.
	/// </summary>
	[Fact]
	public void BetTooltipShowsDiamondsScalingUpAndHidesScalingDown()
	{
		BetTooltip tooltip = Tooltip();

		tooltip.ShowDiamonds(1234);

		Assert.Equal("+1,234", tooltip.DiamondText.text);
		Assert.True(tooltip.DiamondCenteredText.gameObject.activeSelf);
		Assert.False(tooltip.LevelCenteredText.gameObject.activeSelf);
		Assert.Equal((0f, 0f, 1f), V(tooltip.RootTooltip.transform.localScale));
		Scene.Frames(0.3f);
		Assert.Equal((1f, 1f, 1f), V(tooltip.RootTooltip.transform.localScale));
		tooltip.Hide();
		Scene.Frames(0.3f);
		Assert.Equal((0f, 0f, 1f), V(tooltip.RootTooltip.transform.localScale));
	}

	/// <summary>
	/// ShowLevel shows the level first and queues the 50 diamonds. The test waits with
	/// Thread.Sleep, so the two-second switch to the diamonds and the three-second close are
	/// expected to follow the real clock rather than the simulated frames. Each sleep is followed
	/// by frames so that any tween started by the switch can finish.
	/// </summary>
	[Fact]
	public void BetTooltipShowsLevelThenQueuedDiamondsAfterTwoSecondsThenClosesAfterThree()
	{
		BetTooltip tooltip = Tooltip();

		tooltip.ShowLevel(7, 50);
		Scene.Frames(0.3f);
		Assert.Equal("Level 7", tooltip.LevelText.text);
		Assert.True(tooltip.LevelCenteredText.gameObject.activeSelf);
		Assert.False(tooltip.DiamondCenteredText.gameObject.activeSelf);

		Thread.Sleep(2100);
		Scene.Frames(0.5f);
		Assert.Equal("+50", tooltip.DiamondText.text);
		Assert.True(tooltip.DiamondCenteredText.gameObject.activeSelf);
		Assert.False(tooltip.LevelCenteredText.gameObject.activeSelf);
		Assert.Equal((1f, 1f, 1f), V(tooltip.RootTooltip.transform.localScale));

		Thread.Sleep(3100);
		Scene.Frames(0.3f);
		Assert.Equal((0f, 0f, 1f), V(tooltip.RootTooltip.transform.localScale));
	}

	/// <summary>
	/// A condition that is never valid. It is used to bar an event and as a non-date condition that
	/// date lookups must skip.
	/// </summary>
	class Never : Condition
	{
		public override bool IsValid() => false;
	}

	/// <summary>
	/// An event whose title is the key plus " starts", with no modifiers. Only its conditions
	/// decide when it runs.
	/// </summary>
	static GameEvent Event(string key, params Condition[] conditions)
	{
		return new GameEvent(key, "", new Color(), "", key + " starts", "Play now", conditions.ToList(), new List<Modifier>());
	}

	/// <summary>
	/// Both ends are relative to the moment of the call. Time passes between creating the event and
	/// checking it, so the assertions use ranges rather than exact durations.
	/// </summary>
	static DateRangeCondition Range(double fromMinutes, double toMinutes)
	{
		return new DateRangeCondition(DateTime.Now.AddMinutes(fromMinutes), DateTime.Now.AddMinutes(toMinutes));
	}

	/// <summary>
	/// Both Now and AlsoNow are running; ActiveEvent is the first of them in list order. NextEvent
	/// is the first event that has not started yet. The remaining time of a running event counts
	/// down to its end, a little under 60 minutes here. An event that is not running has zero
	/// remaining.
	/// </summary>
	[Fact]
	public void ActiveEventIsTheFirstRunningOneAndNextEventTheFirstUpcoming()
	{
		List<GameEvent> events = GameEventManager.Instance.Events;
		events.AddRange(new[] { Event("Past", Range(-120, -60)), Event("Later", Range(60, 120)), Event("Now", Range(-1, 60)), Event("AlsoNow", Range(-1, 90)) });

		Assert.Equal("Now", GameEventManager.Instance.ActiveEvent.Key);
		Assert.Equal("Later", GameEventManager.Instance.NextEvent.Key);
		Assert.InRange(GameEventManager.Instance.CalculateTimeRemaining(events[2]).TotalMinutes, 59.9, 60);
		Assert.Equal(TimeSpan.Zero, GameEventManager.Instance.CalculateTimeRemaining(events[1]));
		Assert.Equal("Event_Now_DialogSeen", events[2].GetDialogSeenKey());
	}

	/// <summary>
	/// 3600 minutes is 2.5 days and shows as 2 Days, so the days are cut to a whole number. 2160
	/// minutes is 1.5 days and uses the singular. 90.5 minutes shows as h:mm:ss. 5.5 minutes drops
	/// the hours and shows mm:ss. An event that has not started shows N/A. An event with no
	/// conditions gives an empty string.
	/// </summary>
	[Theory]
	[InlineData(-1.0, 3600.0, "^2 Days Remaining$")]
	[InlineData(-1.0, 2160.0, "^1 Day Remaining$")]
	[InlineData(-1.0, 90.5, @"^1:30:\d\d Remaining$")]
	[InlineData(-1.0, 5.5, @"^05:\d\d Remaining$")]
	[InlineData(1.0, 5.5, "^N/A$")]
	[InlineData(null, null, "^$")]
	public void RemainingTimeIsFormattedByItsSize(double? fromMinutes, double? toMinutes, string pattern)
	{
		GameEvent ev = fromMinutes == null ? Event("Always") : Event("Timed", Range(fromMinutes.Value, toMinutes.Value));

		Assert.Matches(new Regex(pattern), GameEventManager.Instance.FormatRemainingTime(ev));
	}

	/// <summary>
	/// An event counts as eligible later only if every condition will hold later but does not hold
	/// now. A weekday condition for today or a range that has already started fails this, and so
	/// does an invalid non-date condition such as Never.
	/// </summary>
	[Fact]
	public void EventWillBeEligibleOnlyWhenEveryDateConditionLiesAhead()
	{
		GameEventManager manager = GameEventManager.Instance;
		DayOfWeek today = DateTime.Now.DayOfWeek, tomorrow = DateTime.Now.AddDays(1).DayOfWeek;

		Assert.False(manager.WillBeEligible(Event("Today", new DayOfTheWeekCondition(today))));
		Assert.True(manager.WillBeEligible(Event("Tomorrow", new DayOfTheWeekCondition(tomorrow))));
		Assert.True(manager.WillBeEligible(Event("Later", Range(60, 120))));
		Assert.False(manager.WillBeEligible(Event("Started", Range(-1, 120))));
		Assert.False(manager.WillBeEligible(Event("Barred", new Never(), Range(60, 120))));
	}

	/// <summary>
	/// The start comes from the first date condition in list order, skipping non-date ones. A
	/// weekday condition gives midnight of that day, and an event with no date condition gives the
	/// current time.
	/// </summary>
	[Fact]
	public void NextStartDateComesFromTheFirstDateCondition()
	{
		DateRangeCondition range = Range(60, 120);
		DayOfTheWeekCondition tomorrow = new DayOfTheWeekCondition(DateTime.Now.AddDays(1).DayOfWeek);

		Assert.Equal(range.StartDate, Event("Range", new Never(), range, tomorrow).GetNextStartDate());
		Assert.Equal(DateTime.Today.AddDays(1), Event("Weekday", tomorrow, range).GetNextStartDate());
		Assert.InRange(Event("Undated", new Never()).GetNextStartDate(), DateTime.Now.AddSeconds(-5), DateTime.Now);
	}

	/// <summary>
	/// Reads the arguments as alternating key and value. An odd count would throw when reading
	/// pairs[i + 1].
	/// </summary>
	static Dictionary<string, object> Entry(params object[] pairs)
	{
		Dictionary<string, object> entry = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) entry[(string)pairs[i]] = pairs[i + 1];
		return entry;
	}

	/// <summary>
	/// Machine lists are split on commas and trimmed, so "Slots2 " becomes "Slots2". An unknown
	/// Type is logged as an error and skipped, so six entries give five modifiers. HourlyBonus
	/// multipliers that are missing default to 1, and the integer 3 is read as the double 3.0.
	/// </summary>
	[Fact]
	public void ModifiersAreParsedByTypeAndUnknownTypesSkippedWithAnError()
	{
		List<object> config = new List<object>
		{
			Entry("Type", "BonusXP", "Machines", "Slots1, Slots2 ", "XPMultiplier", 2.5),
			Entry("Type", "Mystery"),
			Entry("Type", "UnlockMachines", "Machines", "Vault"),
			Entry("Type", "PurchaseDialog", "Action", "OpenSale"),
			Entry("Type", "HourlyBonus", "CooldownMultiplier", 0.5, "CreditsMultiplier", 3),
			Entry("Type", "HourlyBonus"),
		};
		List<Modifier> modifiers = null;

		string log = Scene.Log(() => modifiers = Modifier.ParseModifiers(config));

		Assert.Contains("Error: Type not recognized: Mystery", log);
		Assert.Equal(5, modifiers.Count);
		BonusXPModifier xp = Assert.IsType<BonusXPModifier>(modifiers[0]);
		Assert.Equal(new[] { "Slots1", "Slots2" }, xp.Machines);
		Assert.Equal(2.5, xp.XPMultiplier);
		Assert.Equal(new[] { "Vault" }, Assert.IsType<UnlockMachinesModifier>(modifiers[1]).Machines);
		Assert.Equal("OpenSale", Assert.IsType<PurchaseDialogModifier>(modifiers[2]).Action);
		HourlyBonusModifier hourly = Assert.IsType<HourlyBonusModifier>(modifiers[3]), plain = Assert.IsType<HourlyBonusModifier>(modifiers[4]);
		Assert.Equal((0.5, 3.0), (hourly.CooldownMultiplier, hourly.CreditsMultiplier));
		Assert.Equal((1.0, 1.0), (plain.CooldownMultiplier, plain.CreditsMultiplier));
	}

	/// <summary>
	/// ActiveModifiers is the running event's own Modifiers list (Assert.Same), not a copy; the
	/// modifiers of an event that has not started are ignored. GetActive returns the matching
	/// instance itself, or null when no active modifier has that type.
	/// </summary>
	[Fact]
	public void ActiveModifiersComeFromTheRunningEventOnly()
	{
		Assert.Empty(Modifier.ActiveModifiers);
		Assert.Null(Modifier.GetActive<BonusXPModifier>());

		GameEvent later = Event("Later", Range(60, 120)), now = Event("Now", Range(-1, 60));
		later.Modifiers.Add(new BonusXPModifier("Other", 9));
		BonusXPModifier xp = new BonusXPModifier("Slots1", 2);
		now.Modifiers.AddRange(new Modifier[] { new UnlockMachinesModifier("Vault"), xp });
		GameEventManager.Instance.Events.AddRange(new[] { later, now });

		Assert.Same(now.Modifiers, Modifier.ActiveModifiers);
		Assert.Same(xp, Modifier.GetActive<BonusXPModifier>());
		Assert.Null(Modifier.GetActive<HourlyBonusModifier>());
	}

	/// <summary>
	/// Configs are matched by exact type. Asking for object gives null, even though every config is
	/// an object.
	/// </summary>
	[Fact]
	public void GetConfigReturnsTheConfigOfExactlyThatType()
	{
		RateAppConfig rate = PlatformConstants.GetConfig<RateAppConfig>();

		Assert.Equal((1000000, 2000000), (rate.CreditIncentive, rate.CreditReviewIncentive));
		Assert.Null(PlatformConstants.GetConfig<object>());
	}

	/// <summary>
	/// Only the Overhaul status switches the VIP table to economy 1. The finally block resets the
	/// override, because it is stored on the shared user and would otherwise change later tests.
	/// </summary>
	[Theory]
	[InlineData(DDEconStatus.Off, 0)]
	[InlineData(DDEconStatus.Overhaul, 1)]
	[InlineData(DDEconStatus.On, 0)]
	public void VipTableFollowsTheEconomyStatus(DDEconStatus status, int economy)
	{
		UserManager.Instance.SetExperimentOverrideAdmin("DDEcon", (int)status);
		try
		{
			Assert.Equal(economy, PlatformConstants.GetConfig<VIPConfig>().Economy);
		}
		finally
		{
			UserManager.Instance.SetExperimentOverrideAdmin("DDEcon", 0);
		}
	}

	/// <summary>
	/// A pin lights up only once the player's level is at least the pin's level, and only after its
	/// delay. The delays are 1.5 s for a level 3 pin and 2.0 s for level 8. The sprite is checked
	/// 0.2 s before and 0.2 s after the delay. The user's level is restored in finally because the
	/// user is shared.
	/// </summary>
	[Theory]
	[InlineData(3, 3, 1.5f, true)]
	[InlineData(20, 8, 2.0f, true)]
	[InlineData(3, 4, 2.0f, false)]
	public void MapPinLightsAfterItsDelayOnceThePlayerReachedIt(int userLevel, int pinLevel, float delay, bool lights)
	{
		int old = User.Level.LevelNum;
		User.Level.LevelNum = userLevel;
		try
		{
			GameObject pin = Scene.Object("Pin");
			tk2dSprite sprite = pin.AddComponent<tk2dSprite>();
			pin.AddComponent<MapDot>().Level = pinLevel;

			Scene.Frames(delay - 0.2f);
			Assert.Null(sprite.spriteName);
			Scene.Frames(0.4f);
			Assert.Equal(lights ? "lobby_pin_light" : null, sprite.spriteName);
		}
		finally
		{
			User.Level.LevelNum = old;
		}
	}

	/// <summary>
	/// Activation zeroes the alpha of the sprite and the text at once. A child carrying its own
	/// VFX_Throb makes the fade log the quoted warning, which names both objects by path. After the
	/// 0.25 s delay and the 0.5 s fade, the original colours come back exactly. The child stays at
	/// alpha 0: the fade does not restore it, and its throb's 100-second delay has not passed.
	/// </summary>
	[Fact]
	public void FadeInRestoresColoursAfterItsDelayAndSkipsChildWithItsOwnThrob()
	{
		GameObject go = Scene.Object("Fade", null, false);
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		tk2dTextMesh text = go.AddComponent<tk2dTextMesh>();
		Color spriteColor = sprite.color = new Color(1f, 0.5f, 0.25f, 0.8f), textColor = text.color = new Color(0.2f, 0.4f, 0.6f, 1f);
		tk2dSprite child = Scene.Add<tk2dSprite>("Throbbing", go);
		child.gameObject.AddComponent<VFX_Throb>().StartDelay = 100f;
		VFX_FadeIn fade = go.AddComponent<VFX_FadeIn>();
		fade.FadeDuration = 0.5f;
		fade.StartDelay = 0.25f;

		string log = Scene.Log(() => go.SetActive(true));

		Assert.Contains("Warning: The VFX_FadeIn script has been attached to more than one object in the same hierarchy. This if OK, but it may have undesirable effects. --> /Fade /Throbbing", log);
		Assert.Equal((0f, 0f), (sprite.color.a, text.color.a));
		Scene.Frames(0.2f);
		Assert.Equal((0f, 0f), (sprite.color.a, text.color.a));
		Scene.Frames(0.7f);
		Assert.Equal((spriteColor, textColor), (sprite.color, text.color));
		Assert.Equal(0f, child.color.a);
	}

	/// <summary>
	/// The verticals stay inactive for the first 0.4 s. By 1.4 s both clip rects are fully open and
	/// the cursors sit at x -3.8 and 3.8. The top and bottom lines sit at y 7 and -7, and the
	/// verticals have grown from height 1 to 400. The left cursor keeps its red but has faded to
	/// alpha 0.
	/// </summary>
	[Fact]
	public void FrameConstructOpensTheLinesThenGrowsTheVerticalsAndFadesTheCursors()
	{
		GameObject go = Scene.Object("Frame");
		VFX_FrameConstruct frame = go.AddComponent<VFX_FrameConstruct>();
		tk2dSprite left = Scene.Add<tk2dSprite>("Left", go), right = Scene.Add<tk2dSprite>("Right", go);
		left.color = new Color(1f, 0f, 0f, 1f);
		right.color = new Color(0f, 1f, 0f, 1f);
		tk2dClippedSprite top = Scene.Add<tk2dClippedSprite>("Top", go), bottom = Scene.Add<tk2dClippedSprite>("Bottom", go);
		tk2dSlicedSprite verticals = Scene.Add<tk2dSlicedSprite>("Verticals", go);
		verticals.dimensions = new Vector2(10f, 1f);
		frame.LeftCursor = left.gameObject;
		frame.RightCursor = right.gameObject;
		frame.FrameLineTop = top.gameObject;
		frame.FrameLineBottom = bottom.gameObject;
		frame.FrameLineVerticals = verticals.gameObject;

		Scene.Frames(0.4f);
		Assert.False(verticals.gameObject.activeSelf);
		Scene.Frames(1.0f);

		Assert.True(verticals.gameObject.activeSelf);
		Assert.Equal((0f, 0f, 1f, 1f), (top.ClipRect.x, top.ClipRect.y, top.ClipRect.width, top.ClipRect.height));
		Assert.Equal((0f, 1f), (bottom.ClipRect.x, bottom.ClipRect.width));
		Assert.Equal((-3.8f, 3.8f), (left.transform.localPosition.x, right.transform.localPosition.x));
		Assert.Equal((7f, -7f), (top.transform.localPosition.y, bottom.transform.localPosition.y));
		Assert.Equal((10f, 400f), (verticals.dimensions.x, verticals.dimensions.y));
		Assert.Equal(new Color(1f, 0f, 0f, 0f), left.color);
		Assert.Equal(new Color(1f, 0f, 0f, 0f), right.color);
	}

	/// <summary>
	/// The second argument to Scene.Frames is the frame step. One second-long period turns the
	/// object -360 degrees, so it turns clockwise. Half a period more gives -540, because the angle
	/// keeps accumulating instead of wrapping.
	/// </summary>
	[Fact]
	public void RotateTurnsAFullCircleEachPeriodAndKeepsTurning()
	{
		GameObject go = Scene.Object("Spinner");
		go.AddComponent<VFX_Rotate>().SecondsToCompleteRotation = 1f;

		Scene.Frames(1f, 0.25f);
		Assert.Equal(-360f, go.transform.localRotation.eulerAngles.z);
		Scene.Frames(0.5f, 0.25f);
		Assert.Equal(-540f, go.transform.localRotation.eulerAngles.z);
	}

	/// <summary>
	/// Record samples the alpha once per frame. With 0.05 s frames, the first five samples fall
	/// inside the 0.25 s delay and must be 0. The peak of 0.8 (MaxTransPercent 80) comes near 0.25
	/// + 0.5 = 0.75 s. After the peak the alpha falls to 0.2.
	/// </summary>
	[Fact]
	public void ThrobFadesUpToMaxAfterItsDelayThenBackDownToMin()
	{
		GameObject go = Scene.Object("Throb", null, false);
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		VFX_Throb throb = go.AddComponent<VFX_Throb>();
		throb.FadeDuration = 0.5f;
		throb.StartDelay = 0.25f;
		throb.MaxTransPercent = 80;
		throb.MinTransPercent = 20;
		go.SetActive(true);

		List<float> alpha = Scene.Record(1.5f, () => sprite.color.a);

		Assert.Equal(0f, alpha.Take(5).Max());
		int peak = alpha.IndexOf(alpha.Max());
		Assert.Equal(0.8f, alpha[peak]);
		Assert.InRange((peak + 1) * 0.05, 0.7, 0.85);
		Assert.Equal(0.2f, alpha.Skip(peak).Min());
	}

	/// <summary>
	/// The tween exists before the component is added, and the component takes it over.
	/// Reactivating the object snaps the position back to the tween's start (x 0) at once, then
	/// plays the tween again to x 10.
	/// </summary>
	[Fact]
	public void TweenOnActivateKeepsItsTweenAndReplaysItOnActivation()
	{
		GameObject go = Scene.Object("Panel");
		HOTween.To(go.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(10f, 0f, 0f)));
		go.AddComponent<VFX_TweenOnActivate>();

		Scene.Frames(0.6f);
		Assert.Equal(10f, go.transform.localPosition.x);
		go.SetActive(false);
		go.SetActive(true);
		Assert.Equal(0f, go.transform.localPosition.x);
		Scene.Frames(0.6f);
		Assert.Equal(10f, go.transform.localPosition.x);
	}

	/// <summary>
	/// Activation drops the scale to zero on all three axes, including z. The object then grows
	/// back to the scale it had before activation, and disabling it sets the scale to zero again.
	/// </summary>
	[Fact]
	public void ZoomInGrowsFromZeroToItsScaleAndResetsWhenDisabled()
	{
		GameObject go = Scene.Object("Zoom", null, false);
		go.transform.localScale = new Vector3(2f, 2f, 1f);
		go.AddComponent<VFX_ZoomIn>().Duration = 0.5f;

		go.SetActive(true);
		Assert.Equal((0f, 0f, 0f), V(go.transform.localScale));
		Scene.Frames(0.6f);
		Assert.Equal((2f, 2f, 1f), V(go.transform.localScale));
		go.SetActive(false);
		Assert.Equal((0f, 0f, 0f), V(go.transform.localScale));
	}
}
