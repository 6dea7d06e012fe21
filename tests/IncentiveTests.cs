/*
 * These tests cover IncentiveManager: claiming deep link rewards from Facebook app links, deferred
 * links and Branch sessions, with each link checked against GameServer. They also cover collecting
 * pending incentives, scheduling and replacing local notifications, one-time cleaning, the admin
 * time shift and trigger-based notifications. The static constructor starts the game's manager
 * once. Each test then points saving at a temp file and clears the user's incentive lists, flags,
 * events and scheduled notifications. Dispose clears the static link fields on FB and Branch and
 * the current slot machine UI, so a link left by one test is not claimed in the next. Open
 * simulates the app being opened by a URL and returns the log of CheckAppLink.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Engine;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class IncentiveTests : IDisposable
{
	/// <summary>
	/// The user is saved to this known file, which CleaningIncentivesHappensOnceAndIsSaved reads
	/// back.
	/// </summary>
	static readonly string SavePath = Path.Combine(Path.GetTempPath(), "incentive-tests-user.json");
	static User User => UserManager.Instance.User;
	static IncentiveManager Incentives => IncentiveManager.Instance;

	// The game's start object, as the first scene holds it, started once for every test here.
	static IncentiveTests()
	{
		new GameObject("Game").AddComponent<PersistedLogicManager>();
		// Runs one frame with a zero time step, so the new manager's start-up code has run before
		// any test starts.
		Time.RunFrame(0f);
	}

	/// <summary>
	/// Runs before every test. Init binds the manager to the shared user, and the clears remove
	/// anything earlier tests left pending, collected or scheduled.
	/// </summary>
	public IncentiveTests()
	{
		((LocalFilePersistence)PlatformConstants.Persistence[0]).Path = SavePath;
		Incentives.Init(User);
		Incentives.NotificationConfigs.Clear();
		User.PendingIncentives.Clear();
		User.CollectedIncentives.Clear();
		User.PendingLinkIncentives.Clear();
		User.Flags.Clear();
		GameEventManager.Instance.ResetEvents();
		LocalNotifications.CancelAll();
	}

	/// <summary>
	/// xUnit calls this after each test. These fields are static, so without the reset a URL or
	/// error from one test would be picked up by the next CheckAppLink.
	/// </summary>
	public void Dispose()
	{
		FB.AppLinkUrl = null;
		FB.Mobile.DeferredAppLinkUrl = null;
		FB.AppLinkTargetUrl = FB.AppLinkError = Branch.SessionError = null;
		Branch.LatestReferringObject = null;
		PersistedLogicManager.Instance.UI.CurrentSlotMachineUI = null;
	}

	/// <summary>
	/// Each call registers a fresh 32-character id on the server. Server state outlives a test, so
	/// unique ids keep links from colliding across tests. The message "Enjoy &lt;id&gt;" lets the
	/// log assertions find the dialog for this exact link.
	/// </summary>
	static string RewardLink(string resource = "Credits", double amount = 1000)
	{
		string id = Guid.NewGuid().ToString("N");
		GameServer.AddRewardLink(id, resource, amount, "Enjoy " + id);
		return id;
	}

	static string Link(string id)
	{
		return PlatformConstants.LINK_SCHEME + "://linkid/" + id;
	}

	// The start of the deepLink event's line in the log, up to the link id.
	static string DeepLinkEvent(string status, string id)
	{
		return "Stats event deepLink {parseStatus=" + status + ", linkApp=" + PlatformConstants.LINK_SCHEME + ", linkHost=LinkId, linkId=" + id;
	}

	/// <summary>
	/// Sets the URL as if the app had been opened by it, then runs CheckAppLink and returns
	/// everything it logged.
	/// </summary>
	static string Open(string url)
	{
		FB.AppLinkUrl = url;
		return Scene.Log(Incentives.CheckAppLink);
	}

	/// <summary>
	/// Credits live in their own field; other resources come from the Resources dictionary, with 0
	/// when the resource is absent.
	/// </summary>
	static double Amount(string resource)
	{
		return resource == "Credits" ? User.Credits : User.Resources.GetValueOrDefault(resource);
	}

	/// <summary>
	/// Adding a second PersistedLogicManager and running one frame starts the game again, and that
	/// start-up is expected to claim the deferred link.
	/// </summary>
	[Fact]
	public void StartClaimsTheDeferredLinkReward()
	{
		string id = RewardLink(amount: 2500);
		FB.Mobile.DeferredAppLinkUrl = Link(id);
		double credits = User.Credits;

		new GameObject("Start").AddComponent<PersistedLogicManager>();
		Time.RunFrame(0.02f);

		Assert.Equal(credits + 2500, User.Credits);
	}

	/// <summary>
	/// The link id can come from the path of a scheme link or from the linkid query parameter of a
	/// web URL. Only a Credits reward adds the heartbeat inflow line. The open machine's
	/// CreditsText must show the new balance with invariant thousands separators.
	/// </summary>
	[Theory]
	[InlineData("{0}://linkid/{1}", "Credits")]
	[InlineData("https://x.example/?linkid={1}&x=1", "Diamonds")]
	public void DeepLinkRewardIsCheckedWithTheServerCreditedLoggedAndShown(string url, string resource)
	{
		string id = RewardLink(resource);
		SlotMachineUI machine = new GameObject("Machine").AddComponent<SlotMachineUI>();
		machine.CreditsText = Scene.Add<tk2dTextMesh>("Credits", machine.gameObject);
		machine.ExpText = Scene.Add<tk2dTextMesh>("Exp", machine.gameObject);
		double before = Amount(resource);

		string log = Open(string.Format(url, PlatformConstants.LINK_SCHEME, id));

		Assert.Equal(before + 1000, Amount(resource));
		Assert.Equal(resource == "Credits", log.Contains("Stats heartbeat Inflow DeepLink 1000"));
		Assert.Contains(DeepLinkEvent("success", id) + ", parseRewardAmount=1000, parseRewardResource=" + resource + "}", log);
		Assert.Contains("Dialog: Congratulations! - Enjoy " + id, log);
		Assert.Contains(id, User.CollectedIncentives);
		Assert.Equal(User.Credits.ToString("#,##0", CultureInfo.InvariantCulture), machine.CreditsText.text);
	}

	/// <summary>
	/// After one claim, calling CheckAppLink again with the same FB.AppLinkUrl still set logs no
	/// stats event at all. The second link is refused locally with alreadyCollected. The server
	/// still reports success for it, which shows the client never asked the server about it.
	/// </summary>
	[Fact]
	public void ClaimedLinkIsNotPaidAgainNorSentToTheServer()
	{
		Open(Link(RewardLink()));
		double credits = User.Credits;
		Assert.DoesNotContain("Stats event", Scene.Log(Incentives.CheckAppLink));

		// Claimed in an earlier session: refused here, the server is never asked.
		string earlier = RewardLink();
		User.CollectedIncentives.Add(earlier);
		string log = Open(Link(earlier));

		Assert.Equal(credits, User.Credits);
		Assert.Contains(DeepLinkEvent("alreadyCollected", earlier) + "}", log);
		Assert.Contains("Dialog:  - Sorry, you've already claimed this reward.", log);
		Assert.Equal("success", GameServer.Call("checkIncentive", new Dictionary<string, object> { { "linkId", earlier } })["response"]);
	}

	/// <summary>
	/// An id the server does not know gives failure, pays nothing and is not recorded as collected.
	/// </summary>
	[Fact]
	public void LinkTheServerRefusesIsLoggedAsFailure()
	{
		string id = Guid.NewGuid().ToString("N");
		double credits = User.Credits;

		string log = Open(Link(id));

		Assert.Contains(DeepLinkEvent("failure", id) + "}", log);
		Assert.Contains("Dialog:  - Sorry! This link is not valid.", log);
		Assert.Equal(credits, User.Credits);
		Assert.DoesNotContain(id, User.CollectedIncentives);
	}

	/// <summary>
	/// Each malformed shape is logged with its own number: 0 is a linkid host with no id in the
	/// path, 1 is another host, 2 is no path at all, 3 is a web URL with an empty linkid, 4 is a
	/// web URL without linkid, and 5 is text that is not a URL.
	/// </summary>
	[Theory]
	[InlineData("{0}://linkid/?x=1", 0)]
	[InlineData("{0}://other/x", 1)]
	[InlineData("{0}://linkid", 2)]
	[InlineData("https://promo.example.org/claim?linkid=&ref=2", 3)]
	[InlineData("https://x.example/?a=1", 4)]
	[InlineData("not a link", 5)]
	public void MalformedLinkIsLoggedAndNotClaimed(string url, int reason)
	{
		url = string.Format(url, PlatformConstants.LINK_SCHEME);
		string log = Open(url);

		Assert.Contains("Error: Malformed DeepLink " + reason + ": " + url, log);
		Assert.Empty(User.PendingLinkIncentives);
	}

	/// <summary>
	/// Names and values are comma lists paired by position, so "3, 4" sets TestExpA to 3 and
	/// TestExpB to 4. Two names with one value log a warning and set nothing. Overrides are stored
	/// on the shared user, hence the reset in finally.
	/// </summary>
	[Fact]
	public void ExperimentLinkSetsOverridesOnlyWhenNamesAndValuesPair()
	{
		string id = Guid.NewGuid().ToString("N"), odd = Guid.NewGuid().ToString("N");
		GameServer.AddExperimentLink(id, "TestExpA, TestExpB", "3, 4", "You are in");
		GameServer.AddExperimentLink(odd, "TestExpC, TestExpD", "5", "");
		try
		{
			string log = Open(Link(id));
			Assert.Equal((3, 4), (UserManager.Instance.GetExperimentOverride("TestExpA"), UserManager.Instance.GetExperimentOverride("TestExpB")));
			Assert.Contains("Stats event deepLinkExperimentOverride {linkApp=" + PlatformConstants.LINK_SCHEME + ", linkHost=LinkId, linkId=" + id, log);

			log = Open(Link(odd));
			Assert.Contains("Warning: Experiment Deeplink has mismatched names / values!", log);
			Assert.Equal(0, UserManager.Instance.GetExperimentOverride("TestExpC"));
		}
		finally
		{
			UserManager.Instance.SetExperimentOverrideAdmin("TestExpA", 0);
			UserManager.Instance.SetExperimentOverrideAdmin("TestExpB", 0);
		}
	}

	/// <summary>
	/// A Branch referring object whose metadata has a LinkId is claimed even when no Facebook URL
	/// is set.
	/// </summary>
	[Fact]
	public void BranchLinkIsClaimed()
	{
		string id = RewardLink();
		double credits = User.Credits;
		Branch.LatestReferringObject = new BranchUniversalObject { metadata = { { "LinkId", id } } };

		Incentives.CheckAppLink();

		Assert.Equal(credits + 1000, User.Credits);
		Assert.Contains(id, User.CollectedIncentives);
	}

	/// <summary>
	/// With no AppLinkUrl, the target URL alone is enough to claim the link.
	/// </summary>
	[Fact]
	public void AppLinkWithOnlyATargetUrlIsClaimed()
	{
		string id = RewardLink();
		double credits = User.Credits;
		FB.AppLinkTargetUrl = Link(id);

		Incentives.CheckAppLink();

		Assert.Equal(credits + 1000, User.Credits);
		Assert.Contains(id, User.CollectedIncentives);
	}

	/// <summary>
	/// Both sources carry valid link ids, but each one also carries an error. The Facebook error is
	/// logged as an error and the Branch one as a warning, and neither link is claimed or queued.
	/// </summary>
	[Fact]
	public void LinkResultsWithAnErrorAreLoggedAndClaimNothing()
	{
		FB.AppLinkError = "app link failed";
		Branch.SessionError = "session failed";
		Branch.LatestReferringObject = new BranchUniversalObject { metadata = { { "LinkId", RewardLink() } } };
		double credits = User.Credits;

		string log = Open(Link(RewardLink()));

		Assert.Contains("Error: app link failed", log);
		Assert.Contains("Warning: session failed", log);
		Assert.Equal(credits, User.Credits);
		Assert.Empty(User.PendingLinkIncentives);
	}

	/// <summary>
	/// The pending link that is already collected is refused with the sorry dialog and dropped from
	/// the list. The waiting one is paid, stays in the list and is marked Collected.
	/// </summary>
	[Fact]
	public void PendingLinkRewardsAreCollectedUnlessAlreadyClaimed()
	{
		string claimed = RewardLink(), waiting = RewardLink();
		User.CollectedIncentives.Add(claimed);
		User.PendingLinkIncentives.Add(new LinkIncentive { LinkId = claimed });
		User.PendingLinkIncentives.Add(new LinkIncentive { LinkId = waiting });
		double credits = User.Credits;

		string log = Scene.Log(Incentives.CheckAppLink);

		Assert.Equal(credits + 1000, User.Credits);
		Assert.Contains("Dialog:  - Sorry, you've already claimed this reward.", log);
		LinkIncentive left = Assert.Single(User.PendingLinkIncentives);
		Assert.Equal((waiting, true), (left.LinkId, left.Collected));
	}

	/// <summary>
	/// Sets the window relative to UtcNow in minutes, with a credits-only reward. It fills in the
	/// incentive passed in so subclasses can be tested, or a plain Incentive when none is given.
	/// </summary>
	static Incentive Window(double fromMinutes, double toMinutes, double credits, Incentive incentive = null)
	{
		incentive = incentive ?? new Incentive();
		incentive.TargetTime = DateTime.UtcNow.AddMinutes(fromMinutes);
		incentive.ExpireTime = DateTime.UtcNow.AddMinutes(toMinutes);
		incentive.Reward = new List<Resource> { new Resource { Name = "Credits", Count = credits } };
		return incentive;
	}

	/// <summary>
	/// A due incentive is paid and returned, an expired one is dropped without payment, and a
	/// future one stays pending. Only the paid one produces a heartbeat line.
	/// </summary>
	[Fact]
	public void CollectRewardsPaysDueIncentivesDropsExpiredOnesAndKeepsTheRest()
	{
		Incentive due = Window(-1, 60, 100), expired = Window(-120, -60, 200), later = Window(60, 120, 400);
		User.PendingIncentives.AddRange(new[] { due, expired, later });
		double credits = User.Credits;
		List<Incentive> collected = null;

		string log = Scene.Log(() => collected = Incentives.CollectRewards());

		Assert.Equal(new[] { due }, collected);
		Assert.Equal(credits + 100, User.Credits);
		Assert.Equal(new[] { "Stats heartbeat Inflow Incentive 100" }, log.Split(Environment.NewLine).Where(l => l.StartsWith("Stats heartbeat")));
		Assert.Equal(new[] { later }, User.PendingIncentives);
	}

	/// <summary>
	/// The inflow of a configured incentive is labelled LN_ plus its Name. The engagement event is
	/// logged when it is collected one minute after its target time, but not ten minutes after.
	/// </summary>
	[Theory]
	[InlineData(1.0, true)]
	[InlineData(10.0, false)]
	public void CollectedConfiguredIncentiveCountsAsItsNotificationsInflow(double minutesLate, bool engaged)
	{
		User.PendingIncentives.Add(Window(-minutesLate, 60, 300, new ConfiguredIncentive { Name = "Comeback" }));

		string log = Scene.Log(() => Incentives.CollectRewards());

		Assert.Contains("Stats heartbeat Inflow LN_Comeback 300", log);
		Assert.Equal(engaged, log.Contains("Stats event notifEngaged {notifName=LN_Comeback}"));
	}

	/// <summary>
	/// Refresh cancels every scheduled notification, including the stray id 999. It then schedules
	/// one for each pending incentive, here the daily bonus (2000) and the sale (2003).
	/// </summary>
	[Fact]
	public void RefreshClearsAllNotificationsAndRefiresEachPendingOne()
	{
		Incentives.FlushAndCreateDailyBonusIncentive();
		Incentives.FlushAndCreateSaleIncentive();
		LocalNotifications.CancelAll();
		LocalNotifications.Schedule(999, DateTime.UtcNow, "stray", "", "");

		Incentives.RefreshIncentives();

		Assert.Equal(new[] { 2000, 2003 }, LocalNotifications.Scheduled.Select(n => n.Id));
	}

	/// <summary>
	/// Deleting the file first makes sure the JSON read back was written by this clean. The first
	/// clean empties the pending incentives and notifications, sets the IncentivesCleaned flag and
	/// saves. Once the flag is set, a second call leaves a new sale incentive alone.
	/// </summary>
	[Fact]
	public void CleaningIncentivesHappensOnceAndIsSaved()
	{
		File.Delete(SavePath);
		Incentives.FlushAndCreateSaleIncentive();

		Incentives.CheckCleanIncentives();

		Assert.Empty(User.PendingIncentives);
		Assert.Empty(LocalNotifications.Scheduled);
		JObject saved = JObject.Parse(File.ReadAllText(SavePath));
		Assert.Contains("IncentivesCleaned", saved["Flags"].Values<string>());
		Assert.Empty(saved["PendingIncentives"]);
		Incentives.FlushAndCreateSaleIncentive();
		Incentives.CheckCleanIncentives();
		Assert.Single(User.PendingIncentives);
	}

	/// <summary>
	/// Maps each notification id to the call that creates that kind of incentive.
	/// </summary>
	static readonly Dictionary<int, Action> Create = new Dictionary<int, Action>
	{
		{ 2000, () => IncentiveManager.Instance.FlushAndCreateDailyBonusIncentive() },
		{ 2001, () => IncentiveManager.Instance.FlushAndCreateWelcomeBackIncentive(4321) },
		{ 2003, () => IncentiveManager.Instance.FlushAndCreateSaleIncentive() },
	};

	/// <summary>
	/// Each call is run twice. The second call must flush the first incentive and its notification,
	/// leaving exactly one of each. The notification fires at the incentive's target time, which
	/// lies in the future. The welcome-back title includes the credit amount passed in.
	/// </summary>
	[Theory]
	[InlineData(2000, "Your credit bonus is ready to collect!")]
	[InlineData(2001, "4321 FREE credits are waiting to be claimed.")]
	[InlineData(2003, "A sale just started!")]
	public void EachKindOfIncentiveSchedulesItsNotificationAndReplacesTheOldOne(int id, string title)
	{
		Create[id]();
		Create[id]();

		NotifIncentive pending = Assert.IsAssignableFrom<NotifIncentive>(Assert.Single(User.PendingIncentives));
		ScheduledNotification scheduled = Assert.Single(LocalNotifications.Scheduled);
		Assert.Equal((id, id, title), (pending.ForcedNotifID, scheduled.Id, scheduled.Title));
		Assert.Equal(pending.TargetTime, scheduled.FireTimeUtc);
		Assert.True(scheduled.FireTimeUtc > DateTime.UtcNow);
	}

	/// <summary>
	/// With no upcoming event, nothing is added. Once an event starts in two days, notification
	/// 2004 is scheduled at that local start converted to UTC, with the event's start text as its
	/// title. Repeating the call still leaves one.
	/// </summary>
	[Fact]
	public void EventStartNotificationFiresAtTheNextEventsStartInUtc()
	{
		Incentives.FlushAndCreateEventStartIncentive();
		Assert.Empty(User.PendingIncentives);

		DateTime start = DateTime.Now.AddDays(2);
		GameEventManager.Instance.Events.Add(new GameEvent("Spring", "", new Color(), "", "Spring is here", "Play now",
			new List<Condition> { new DateRangeCondition(start, start.AddDays(1)) }, new List<Modifier>()));
		Incentives.FlushAndCreateEventStartIncentive();
		Incentives.FlushAndCreateEventStartIncentive();

		Assert.Single(User.PendingIncentives);
		ScheduledNotification scheduled = Assert.Single(LocalNotifications.Scheduled);
		Assert.Equal((2004, start.ToUniversalTime(), "Spring is here"), (scheduled.Id, scheduled.FireTimeUtc, scheduled.Title));
	}

	/// <summary>
	/// The pending entry is the shared AfterNoonIncentive object itself. Adding it twice keeps a
	/// single entry, and the second flush does not mark it collected.
	/// </summary>
	[Fact]
	public void NoonIncentiveIsAddedOnceAndStillPaysAfterBeingReplaced()
	{
		Incentives.FlushAndCreateNoonIncentive();
		Incentives.FlushAndCreateNoonIncentive();

		Assert.Same(PlatformConstants.AfterNoonIncentive, Assert.Single(User.PendingIncentives));
		Assert.False(PlatformConstants.AfterNoonIncentive.Collected);
	}

	/// <summary>
	/// Install adds retention incentives with ids 11000 to 15000, each paying 50000 as its first
	/// reward. Their second reward names the day in order: 1, 2, 3, 5 and 7.
	/// </summary>
	[Fact]
	public void InstallAddsTheFiveRetentionIncentives()
	{
		Incentives.BuildInstallIncentives();

		List<RetentionIncentive> retention = User.PendingIncentives.Cast<RetentionIncentive>().ToList();
		Assert.Equal(new[] { 11000, 12000, 13000, 14000, 15000 }, retention.Select(i => i.ForcedNotifID));
		Assert.Equal(new[] { 1, 2, 3, 5, 7 }.Select(d => "RetentionD" + d + "Collect"), retention.Select(i => i.Reward[1].Name));
		Assert.All(retention, i => Assert.Equal(50000, i.Reward[0].Count));
	}

	/// <summary>
	/// Shifting by a day moves the retention incentive's target, expiry and cancel range one day
	/// earlier. The other incentive is due in an hour, so a full day earlier would put it in the
	/// past; instead it lands about five seconds from now. Both notifications are scheduled again
	/// at the new target times.
	/// </summary>
	[Fact]
	public void AdminShiftMovesNotificationsEarlierButNeverIntoThePast()
	{
		RetentionIncentive retention = (RetentionIncentive)new RetentionIncentive().Init(3, 100, 16000);
		NotifIncentive soon = (NotifIncentive)Window(60, 120, 0, new NotifIncentive { Notif = new Notif { ForcedID = 16001 } });
		User.PendingIncentives.AddRange(new Incentive[] { retention, soon });
		DateTime target = retention.TargetTime, expire = retention.ExpireTime, min = retention.CancelRangeMin, max = retention.CancelRangeMax;
		DateTime before = DateTime.UtcNow;

		Incentives.AdminShift(TimeSpan.FromDays(1));

		Assert.Equal((target.AddDays(-1), expire.AddDays(-1)), (retention.TargetTime, retention.ExpireTime));
		Assert.Equal((min.AddDays(-1), max.AddDays(-1)), (retention.CancelRangeMin, retention.CancelRangeMax));
		Assert.InRange(soon.TargetTime, before.AddSeconds(5), DateTime.UtcNow.AddSeconds(5));
		Assert.Equal(new[] { (16000, retention.TargetTime), (16001, soon.TargetTime) }, LocalNotifications.Scheduled.Select(n => (n.Id, n.FireTimeUtc)));
	}

	/// <summary>
	/// BuildStateText writes one CRLF-terminated line per pending incentive, in list order, with
	/// times in the default DateTime text. The sale incentive appears under its class name, and a
	/// configured one under its Name.
	/// </summary>
	[Fact]
	public void StateTextListsEachPendingIncentiveWithItsTimes()
	{
		Incentives.FlushAndCreateSaleIncentive();
		Incentive sale = User.PendingIncentives[0], configured = Window(5, 60, 0, new ConfiguredIncentive { Name = "Comeback" });
		User.PendingIncentives.Add(configured);

		Assert.Equal("SaleIncentive Target: " + sale.TargetTime + " Expire: " + sale.ExpireTime + "\r\n"
			+ "Comeback Target: " + configured.TargetTime + " Expire: " + configured.ExpireTime + "\r\n", Incentives.BuildStateText());
	}

	/// <summary>
	/// Adds no behaviour; it exists only so notifications can be matched by trigger type.
	/// </summary>
	class LevelUpTrigger : Trigger
	{
		public LevelUpTrigger(string name) : base(name) { }
	}

	/// <summary>
	/// Every config made here waits 30 minutes after its trigger.
	/// </summary>
	static NotificationConfig Config(string name, int id, Trigger trigger, params Condition[] conditions)
	{
		return new NotificationConfig { Name = name, ForcedID = id, Title = name + " title", DelayMinutes = 30, Trigger = trigger, Conditions = conditions.ToList() };
	}

	/// <summary>
	/// A config matches when its trigger is of the requested type or a subclass, its trigger name
	/// equals the params name and all its conditions hold. Asking for Trigger therefore also
	/// returns the LevelUpTrigger config. The config with a past date range is barred, and the Win
	/// config has the wrong name.
	/// </summary>
	[Fact]
	public void TriggeredNotificationsMatchTriggerTypeNameAndConditions()
	{
		NotificationConfig spin = Config("Spin", 3001, new Trigger("Spin")), levelUp = Config("LevelUp", 3002, new LevelUpTrigger("Spin"));
		DateRangeCondition past = new DateRangeCondition(DateTime.Now.AddDays(-2), DateTime.Now.AddDays(-1));
		Incentives.NotificationConfigs.AddRange(new[] { spin, levelUp, Config("Barred", 3003, new Trigger("Spin"), past), Config("Win", 3004, new Trigger("Win")) });
		TriggerParams spun = new TriggerParams("Spin");

		Assert.Equal(new[] { spin, levelUp }, Incentives.GetTriggeredNotifications<Trigger, TriggerParams>(spun));
		Assert.Equal(new[] { levelUp }, Incentives.GetTriggeredNotifications<LevelUpTrigger, TriggerParams>(spun));
	}

	/// <summary>
	/// The pending incentive that already uses id 3001 ("Old") is removed, and the new one is added
	/// after the untouched "Other". Its target is 30 minutes after scheduling, and notification
	/// 3001 fires at that time with the config's title.
	/// </summary>
	[Fact]
	public void ScheduledTriggerReplacesThePendingIncentiveWithTheSameId()
	{
		Incentives.NotificationConfigs.Add(Config("Spin", 3001, new Trigger("Spin")));
		User.PendingIncentives.Add(new ConfiguredIncentive().Init(Config("Old", 3001, new Trigger("Spin"))));
		User.PendingIncentives.Add(new ConfiguredIncentive().Init(Config("Other", 3009, new Trigger("Other"))));
		DateTime before = DateTime.UtcNow;

		Incentives.ScheduleTriggeredNotifications<Trigger, TriggerParams>(new TriggerParams("Spin"));

		Assert.Equal(new[] { "Other", "Spin" }, User.PendingIncentives.Cast<ConfiguredIncentive>().Select(i => i.Name));
		Incentive added = User.PendingIncentives[1];
		Assert.InRange(added.TargetTime, before.AddMinutes(30), DateTime.UtcNow.AddMinutes(30));
		ScheduledNotification scheduled = LocalNotifications.Scheduled.Single(n => n.Id == 3001);
		Assert.Equal(("Spin title", added.TargetTime), (scheduled.Title, scheduled.FireTimeUtc));
	}
}
