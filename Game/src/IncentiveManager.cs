/*
 * Manages time-based and link-based rewards for the loaded user: it schedules local notification
 * incentives, grants their rewards once their window opens, and claims one-time rewards identified
 * by a link id arriving from Branch, Facebook app links or a stored deferred link. Init must run
 * first, because nearly every method reads the User field it sets. A link id goes from
 * ParseApplinkUrlReward or the Branch callback to CreateAndFlushDailyLinkRewards, which queues a
 * LinkIncentive in User.PendingLinkIncentives. CollectLinkRewards then sends one server request
 * per call, and ProcessLinkReward applies the reply. Notification incentives live in
 * User.PendingIncentives and are replaced by type through the Flush/FlushAndCreate pairs, with the
 * NotifIncentive subclasses building their own Notif and reward in Init.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using Engine;

using UnityEngine;

using Facebook.Unity;

/// <summary>
/// Lazily created singleton that holds the user reference and two in-memory sets of link ids; the
/// sets are not stored on the user, so they start empty for each new instance.
/// </summary>
class IncentiveManager
{
    private const string DefaultSuccessText = "";
    private const string DefaultFailureText = "Sorry! This reward has already been claimed.";

    /// <summary>
    /// Candidate notification configs scanned by GetTriggeredNotifications; a config is scheduled
    /// only when its trigger type, trigger validity and conditions all match.
    /// </summary>
    public List<NotificationConfig> NotificationConfigs = new List<NotificationConfig>();

    /// <summary>
    /// Private so callers go through Instance, which keeps one shared pair of link-id sets.
    /// </summary>
    private IncentiveManager()
    {
        m_inFlightRequests = new HashSet<string>();
        m_linksSeenThisSession = new HashSet<string>();
    }

    static IncentiveManager instance;
    public static IncentiveManager Instance
    {
        // Created on first access; later accesses return the same object.
        get { return instance ?? (instance = new IncentiveManager()); }
    }

    Engine.User User;
    /// <summary>
    /// Static link string; when non-empty, CheckAppLink parses it and skips both Facebook lookups.
    /// </summary>
    public static string DefferedAppLink;
    /// <summary>
    /// Link ids whose checkIncentive request has been sent but not yet answered; CollectLinkRewards
    /// skips these so the same id is never requested twice at once.
    /// </summary>
    private readonly HashSet<string> m_inFlightRequests;
    /// <summary>
    /// Link ids already passed to CreateAndFlushDailyLinkRewards by this instance; a repeat from
    /// another link source is ignored.
    /// </summary>
    private readonly HashSet<string> m_linksSeenThisSession;

    /// <summary>
    /// Must be called before any other method, since they dereference User; it also guarantees
    /// PendingLinkIncentives is a list and not null, which the link code relies on.
    /// </summary>
    public void Init(Engine.User user)
    {
        User = user;
        if(user.PendingLinkIncentives == null)
        {
            user.PendingLinkIncentives = new List<LinkIncentive>();
        }
    }

    /// <summary>
    /// Asks the Branch session for the referring object and, when its metadata carries a non-empty
    /// LinkId, queues that id just like a parsed URL would be.
    /// </summary>
    void CheckBranchLink()
    {
        Branch.initSession((BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error) =>
        {
            if (error != null)
            {
                Debug.LogWarning(error);
            }
            else if (universalObject != null)        
            {
                // The callback's universalObject only serves as a non-null check; the metadata is
                // read from the latest referring object.
                var meta = Branch.getLatestReferringBranchUniversalObject().metadata;
                if (meta != null && meta.ContainsKey("LinkId"))
                {
                    string linkId = meta["LinkId"];
                    if (!string.IsNullOrEmpty(linkId))
                    {
                        CreateAndFlushDailyLinkRewards(linkId);
                    }
                }
            }
        });
    }
    
    /// <summary>
    /// Order matters: the Branch check and CollectLinkRewards run first, so incentives queued in
    /// earlier sessions are retried even when no new link arrives. Both Facebook calls deliver to
    /// ProcessAppLink, and if both return the same link the seen-this-session set drops the second
    /// one.
    /// </summary>
    public void CheckAppLink()
    {
        CheckBranchLink();
        CollectLinkRewards();
        if (!string.IsNullOrEmpty(DefferedAppLink))
        {
            ParseApplinkUrlReward(DefferedAppLink);
            return;
        }        
        // Skipped by the return above whenever a deferred link was present.
        FB.GetAppLink(ProcessAppLink);
        FB.Mobile.FetchDeferredAppLinkData(ProcessAppLink);
    }

    /// <summary>
    /// Shared callback for the immediate and deferred Facebook lookups; errors and empty results
    /// are logged or dropped without queuing anything.
    /// </summary>
    void ProcessAppLink(IAppLinkResult result)
    {
        if (result == null)
        {
            Debug.LogError("Null response when looking for Deeplink.");
            return;
        }
        
        if (!String.IsNullOrEmpty(result.Error))
        {
            Debug.LogError(result.Error);
            return;
        }
        // Prefers Url and falls back to TargetUrl only when Url is null or empty.
        var url = String.IsNullOrEmpty(result.Url) ? result.TargetUrl : result.Url;
        if (String.IsNullOrEmpty(url))
        {
            return;
        }
        ParseApplinkUrlReward(url);
    }

    /// <summary>
    /// Extracts a link id from one of two URL shapes. For the app's own scheme the id is the path
    /// segment after "linkid"; for any other scheme it is the linkid= query parameter. The numbered
    /// log messages tell which check failed, and an exception from Uri construction lands in the
    /// catch.
    /// </summary>
    private void ParseApplinkUrlReward(string url)
    {
        try
        {
            var uri = new Uri(url);
            // This exact URL is only logged and queues no reward.
            if (url == "mockurl://testing.url")
            {
                Debug.Log("Testing URL detected");
            }
            else if (string.Equals(uri.Scheme, PlatformConstants.LINK_SCHEME, StringComparison.CurrentCultureIgnoreCase))
            {
                var offerURLSans = url.Substring((PlatformConstants.LINK_SCHEME + "://").Length);
                var offerSplit = offerURLSans.Split('/');
                if (offerSplit.Length >= 2)
                {
                    if (offerSplit[0].ToLower() == "linkid" && !string.IsNullOrEmpty(offerSplit[1]))
                    {
                        // Cuts off any query string, so "abc?x=1" yields the id "abc".
                        var offerIdSplit = offerSplit[1].Split('?');
                        if (offerIdSplit.Length >= 1 && !string.IsNullOrEmpty(offerIdSplit[0]))
                        {
                            CreateAndFlushDailyLinkRewards(offerIdSplit[0]);
                        }
                        else
                        {
                            Debug.LogError("Malformed DeepLink 0: " + url);
                        }
                    }
                    else
                    {
                        Debug.LogError("Malformed DeepLink 1: " + url);
                    }                        
                }
                else
                {
                    Debug.LogError("Malformed DeepLink 2: " + url);
                }
            }
            else
            {
                // Case-insensitive search, so LinkId= and LINKID= also match.
                int startIndex = uri.Query.IndexOf("linkid=", StringComparison.OrdinalIgnoreCase);
                if (startIndex != -1)
                {
                    startIndex = startIndex + 7; // length of "linkid="
                    // When no '&' follows, IndexOf returns -1 and search becomes negative, so the
                    // rest of the query is taken. Example: for "?linkid=abc&x=1", startIndex is
                    // 1+7=8, '&' is at 11, search is 3 and the id is "abc".
                    var search = uri.Query.IndexOf("&", startIndex, StringComparison.Ordinal) - startIndex;
                    var linkId = search >= 0 ? uri.Query.Substring(startIndex, search) : uri.Query.Substring(startIndex);
                    if (!String.IsNullOrEmpty(linkId))
                    {
                        Instance.CreateAndFlushDailyLinkRewards(linkId);
                    }
                    else
                    {
                        Debug.LogError("Malformed DeepLink 3: " + url);
                    }
                }
                else
                {
                    Debug.LogError("Malformed DeepLink 4: " + url);
                }
            }
        }
        catch (Exception)
        {
            // A null or empty URL gets a generic message instead of echoing the value.
            if (!String.IsNullOrEmpty(url))
            {
                Debug.LogError("Malformed DeepLink 5: " + url);
            }
            else
            {
                Debug.LogError("An error occurred when parsing the Deeplink");
            }        
        }
    }
    
    // this is what handles rewards and sending the request to the server for rewards message to be logged
    public void CollectLinkRewards()
    {
        // Loops only to skip already-claimed entries; at most one request is sent per call,
        // because the loop breaks right after SendRequest. Any remaining pending incentives wait
        // for the next call, such as the next CheckAppLink or CreateAndFlushDailyLinkRewards.
        while (true)
        {
            if (PersistedLogicManager.Instance == null ||
                PersistedLogicManager.Instance.RequestManager == null ||
                this.User == null ||
                this.User.PendingLinkIncentives == null)
            {
                return;
            }

            ParseRequestManager requestManager = PersistedLogicManager.Instance.RequestManager;
            // Takes the first entry that is neither collected nor awaiting a reply, in list order.
            LinkIncentive pendingLinkIncentive =
                this.User.PendingLinkIncentives.FirstOrDefault(
                    p => p.Collected == false && !m_inFlightRequests.Contains(p.LinkId));
            if (pendingLinkIncentive == null)
            {
                return;
            }

            // The local claimed record wins over the server: the entry is dropped with a dialog
            // and no request is sent, and the loop moves on to the next candidate.
            if (this.User.CollectedIncentives.Contains(pendingLinkIncentive.LinkId))
            {
                this.User.PendingLinkIncentives.Remove(pendingLinkIncentive);
                UILogic ui = PersistedLogicManager.Instance.UI;
                string failureText = "Sorry, you've already claimed this reward.";
                ui.ShowGenericDialog(string.Empty, failureText, null);
                // Returns once the list is empty; otherwise it loops again, and FirstOrDefault
                // returns null when nothing eligible remains.
                if (this.User.PendingLinkIncentives.Count <= 0)
                {
                    return;
                }
                continue;
            }

            // Marked before sending so that a re-entrant call made before the reply arrives skips
            // this id.
            m_inFlightRequests.Add(pendingLinkIncentive.LinkId);
            requestManager.SendRequest(
                "checkIncentive",
                new Dictionary<string, object>
                {
                    {"linkId", pendingLinkIncentive.LinkId},
                    {"daysTenure", pendingLinkIncentive.DaysTenure},
                    {"daysSinceLastPlayed", pendingLinkIncentive.DaysSinceLastPlayed},
                    {"payerStatus", pendingLinkIncentive.PayerStatus}
                },
        // on success
                result =>
                {      
                    // Set before ProcessLinkReward, so FlushDailyLinkRewards removes this entry
                    // later whatever the server replied, including not_valid.
                    pendingLinkIncentive.Collected = true;
                    ProcessLinkReward(result, pendingLinkIncentive);
                    if (m_inFlightRequests.Contains(pendingLinkIncentive.LinkId))
                    {
                        m_inFlightRequests.Remove(pendingLinkIncentive.LinkId);
                    }
                },
        // on failure
                (e) =>
                {
                    // On failure the entry stays uncollected and is released from the in-flight
                    // set, so a later CollectLinkRewards sends it again.
                    StatsManager.Instance.LogEvent(
                    "deepLink", 
                    new Dictionary<string, object>
                    {
                        {"parseStatus","timeout"},
                        { "linkApp", PlatformConstants.LINK_SCHEME},
                        { "linkHost", "LinkId"}, 
                        { "linkId", pendingLinkIncentive.LinkId}
                    });  
                    if (m_inFlightRequests.Contains(pendingLinkIncentive.LinkId))
                    {
                        m_inFlightRequests.Remove(pendingLinkIncentive.LinkId);
                    }
                }, 
                ""
                );
            // Leaves after one request; the callbacks decide whether the entry is retried.
            break;
        }
    }

    /// <summary>
    /// Applies a checkIncentive reply, reading its "response" key. On "success" the reply either
    /// sets experiment overrides or grants a single resource, and then shows a congratulations
    /// dialog; "not_valid" logs and shows a failure dialog; any other value only logs an error.
    /// </summary>
    protected void ProcessLinkReward(Dictionary<string, object> result, LinkIncentive pendingLinkIncentive)
    {
        var responseCode = result["response"] as string;
        switch (responseCode)
        {
            case "success":
                // Only when both experiment keys are present does this branch replace the resource
                // grant, so no resource is added and the link id is not added to
                // CollectedIncentives.
                if (result.ContainsKey("experimentNames") && result["experimentNames"] != null &&
                    result.ContainsKey("experimentValues") && result["experimentValues"] != null)
                {
                    // this is to test treatments
                    String experimentNames = result["experimentNames"] as string;
                    if (experimentNames != null)
                    {
                        // Spaces are stripped before splitting, so names "a, b" with values "1,2"
                        // pair a with 1 and b with 2; each value must parse as Int32.
                        String[] experimentNameArray = experimentNames.Replace(" ", "").Split(',');
                        
                        String experimentValues = result["experimentValues"] as string;
                        if (experimentValues != null)
                        {
                            String[] experimentValueArray = experimentValues.Replace(" ", "").Split(',');
                            
                            // A count mismatch applies no override at all, rather than pairing up
                            // only part of the lists.
                            if (!experimentNameArray.Length.Equals(experimentValueArray.Length))
                            {
                                Debug.LogWarning("Experiment Deeplink has mismatched names / values!");
                            }
                            else
                            {
                                for (int i = 0; i < experimentNameArray.Length; ++i)
                                {
                                    UserManager.Instance.SetExperimentOverrideAdmin(experimentNameArray[i], Convert.ToInt32(experimentValueArray[i]));
                                } 

                                StatsManager.Instance.LogEvent(
                                    "deepLinkExperimentOverride", 
                                    new Dictionary<string, object>
                                    {
                                        { "linkApp", PlatformConstants.LINK_SCHEME},
                                        { "linkHost", "LinkId"}, 
                                        { "linkId", pendingLinkIncentive.LinkId},
                                        { "experimentNames", result["experimentNames"]},
                                        { "experimentValues", result["experimentValues"]}
                                    });
                            }
                        }
                    }
                }
                else
                {
                    // fortunately, the server helped me with the currency identification here
                    // someday it would be nice to make this look more like the other rewards
                    Resource reward = new Resource {
                        Name = result["rewardResource"] as string, 
                        Count = Convert.ToDouble(result["rewardAmount"])
                    };
                    // The resource name and amount come directly from the reply's rewardResource
                    // and rewardAmount.
                    User.UpdateResource(reward);

                    StatsManager.Instance.LogEvent(
                        "deepLink", 
                        new Dictionary<string, object>
                        {
                            {"parseStatus", "success"},
                            { "linkApp", PlatformConstants.LINK_SCHEME},
                            { "linkHost", "LinkId"}, 
                            { "linkId", pendingLinkIncentive.LinkId},
                            { "parseRewardAmount", reward.Count},
                            { "parseRewardResource", reward.Name}
                        });           

                    if(reward.Name == "Credits")
                    {
                        StatsManager.Instance.AppendHeartbeatStatsData("Inflow", "DeepLink", reward.Count);
                    }

                    // Recording the id here makes later links with the same id end early in
                    // CreateAndFlushDailyLinkRewards and CollectLinkRewards, without a server
                    // call.
                    User.CollectedIncentives.Add(pendingLinkIncentive.LinkId);
                }

                if (PersistedLogicManager.Instance != null && PersistedLogicManager.Instance.UI != null)
                {
                    UILogic ui = PersistedLogicManager.Instance.UI;      
                    // A non-string or null text gives an empty dialog body; the post action
                    // refreshes the slot machine's credit and experience display after the dialog.
                    string successText = result["text"] is string ? (string)result["text"] : string.Empty;
                    System.Action postAction = () =>
                    {
                        if (ui != null && ui.CurrentSlotMachineUI != null)
                        {
                            ui.CurrentSlotMachineUI.UpdateCredits(UserManager.Instance.User.Credits, false);
						    ui.CurrentSlotMachineUI.UpdateExp(UserManager.Instance.User.Exp);
                        }
                    };                
                    ui.ShowGenericDialog("Congratulations!", successText, postAction);
                }
            
                break;
            // The server rejected the id; the id is not recorded as collected here, but the entry
            // was already marked Collected, so it is flushed and not retried.
            case "not_valid":
                StatsManager.Instance.LogEvent(
                    "deepLink", 
                    new Dictionary<string, object>
                    {
                        {"parseStatus", "failure"},
                        { "linkApp", PlatformConstants.LINK_SCHEME},
                        { "linkHost", "LinkId"}, 
                        { "linkId", pendingLinkIncentive.LinkId}
                    }); 
                if (PersistedLogicManager.Instance != null && PersistedLogicManager.Instance.UI != null)
                {
                    UILogic ui = PersistedLogicManager.Instance.UI;
                    // Server text is preferred and DefaultFailureText is the fallback.
                    string failureText = result["text"] is string ? (string)result["text"] : DefaultFailureText;
                    ui.ShowGenericDialog(string.Empty, failureText, null);                
                }          
                break;
            // Covers unknown response values and a missing or non-string response (null), since a
            // null switch value matches no case label.
            default:
                Debug.LogError("No reward found for id: " + pendingLinkIncentive.LinkId);
                break;
        }
    }

    /// <summary>
    /// Removes only entries marked Collected; uncollected ones, including those awaiting a reply,
    /// stay queued.
    /// </summary>
    public void FlushDailyLinkRewards()
    {
        // flush out the ones that have already been collected
        List<LinkIncentive> flushLinkIncentives = User.PendingLinkIncentives.FindAll(i => i.Collected);
        foreach (LinkIncentive flushLinkIncentive in flushLinkIncentives)
        {
            User.PendingLinkIncentives.Remove(flushLinkIncentive);
        }
    }

    /// <summary>
    /// Entry point for a newly seen link id. The checks run in order: once per instance, flush
    /// finished entries, skip an id still pending, and refuse an id already claimed; only then is a
    /// LinkIncentive queued and a request attempted.
    /// </summary>
    public void CreateAndFlushDailyLinkRewards(string linkId)
    {
        // Stops a second source, such as Branch plus a Facebook app link, from handling the same
        // id in one session.
        if (m_linksSeenThisSession.Contains(linkId))
        {
            return;
        }
        m_linksSeenThisSession.Add(linkId);

        // Flushing first means a collected entry with this id no longer counts as pending in the
        // check below.
        FlushDailyLinkRewards();
        
        // don't repush the same id, previously unclaimed
        if (User.PendingLinkIncentives.Exists(linkIncentive => linkIncentive.LinkId == linkId))
        {
            // The existing pending entry is retried through CollectLinkRewards instead of queuing
            // a duplicate.
            return;
        }
        
        // don't make the server go get it if you already popped it before - flushes bad DeepLink webpages and keeps records internal
        if (User.CollectedIncentives.Contains(linkId))
        {
            // Reached only for ids recorded in CollectedIncentives; the dialog is shown without
            // asking the server.
            StatsManager.Instance.LogEvent(
                "deepLink", 
                new Dictionary<string, object>
                {
                    {"parseStatus", "alreadyCollected"},
                    { "linkApp", PlatformConstants.LINK_SCHEME},
                    { "linkHost", "LinkId"}, 
                    { "linkId", linkId}
                });             
            UILogic ui = PersistedLogicManager.Instance.UI;      
            string failureText = "Sorry, you've already claimed this reward.";
            ui.ShowGenericDialog(string.Empty, failureText, null);
            return;
        }
        
        // push the incentive
        LinkIncentive linkIncentive = new LinkIncentive();
        // The cast truncates toward zero, so 2.9 days since last play gives 2; a missing date
        // gives 0. DaysTenure below works the same way from the install date.
        linkIncentive.DaysSinceLastPlayed = User.Stats.LastPlayed != null ?
            (Int32)((DateTime.UtcNow - (DateTime)User.Stats.LastPlayed).TotalDays) : 0;
        linkIncentive.DaysTenure = User.Stats.InstallDate != null ?
            (Int32)((DateTime.UtcNow - (DateTime)User.Stats.InstallDate).TotalDays) : 0;
        linkIncentive.LinkId = linkId;
        linkIncentive.PayerStatus = User.Stats.PayerStatus;
        User.PendingLinkIncentives.Add(linkIncentive);
        
        // make things happen
        CollectLinkRewards();
    }

    /// <summary>
    /// Grants every pending incentive whose window has opened, meaning TargetTime is past and
    /// ExpireTime is still ahead. Expired ones are marked collected without a reward, and all
    /// collected entries are then removed. The returned list holds only the incentives granted in
    /// this call.
    /// </summary>
    public List<Incentive> CollectRewards()
    {
        List<Incentive> collected = new List<Incentive>();
        foreach(var incentive in User.PendingIncentives)
        {
            // An incentive whose target time has not yet arrived matches neither branch and stays
            // pending.
            if(!incentive.Collected && incentive.TargetTime < DateTime.UtcNow && incentive.ExpireTime > DateTime.UtcNow)
            {
                incentive.Collected = true;

                // Counts as engagement only when collection happens within five minutes after the
                // target time, for example a target at 12:00 collected at 12:04.
                if(incentive is ConfiguredIncentive && incentive.TargetTime + TimeSpan.FromMinutes(5) >= DateTime.UtcNow)
                {
                    var configuredIncentive = incentive as ConfiguredIncentive;
                    StatsManager.Instance.LogEvent("notifEngaged", new Dictionary<string, object>{ { "notifName", "LN_" + configuredIncentive.Name} });
                }

                if(incentive.Reward != null)
                {
                    User.UpdateResources(incentive.Reward);
                    foreach(var resource in incentive.Reward)
                    {
                        if(resource.Name == "Credits")
                        {

                            if(incentive is ConfiguredIncentive)
                            {
                                var configuredIncentive = incentive as ConfiguredIncentive;
                                StatsManager.Instance.AppendHeartbeatStatsData("Inflow", "LN_" + configuredIncentive.Name, resource.Count);
                            }
                            else
                            {
                                StatsManager.Instance.AppendHeartbeatStatsData("Inflow", "Incentive", resource.Count);
                            }
                        }
                    }
                }
                collected.Add(incentive);
            }
            else if(incentive.ExpireTime < DateTime.UtcNow)
            {
                // Marking is enough here; the RemoveAll below does the removal after the loop,
                // since the list cannot change while foreach runs over it.
                incentive.Collected = true;
            }
        }

        // Also removes entries that were already marked Collected before this call.
        User.PendingIncentives.RemoveAll(i => i.Collected);

        if(collected.Count > 0)
        {
            StatsManager.Instance.LogEvent("Incentives_CollectedRewards", new Dictionary<string, object>{ { "Count", collected.Count.ToString() } }, true);
        }
        return collected;
    }

    /// <summary>
    /// Cancels every scheduled local notification and then lets each pending incentive schedule its
    /// own again through Refresh.
    /// </summary>
    public void RefreshIncentives()
    {
        StatsManager.Instance.LogEvent("Incentives_Refreshing", new Dictionary<string, object>{ { "Count", User.PendingIncentives.Count.ToString() } });
        Notif.ClearAllNotifs();

        foreach(var incentive in User.PendingIncentives)
        {
            incentive.Refresh();
        }
    }

    /// <summary>
    /// Runs at most once per user, guarded by the IncentivesCleaned flag; it cancels and drops
    /// every pending incentive and saves at once.
    /// </summary>
    public void CheckCleanIncentives()
    {
        var user = UserManager.Instance.User;
        // The flag is read and set on UserManager's user, while the incentives come from the User
        // field set in Init.
        if(!user.HasFlag("IncentivesCleaned"))
        {
            StatsManager.Instance.LogEvent("Incentives_Cleaning", new Dictionary<string, object>{ { "Count", User.PendingIncentives.Count.ToString() } });
            foreach(var incentive in User.PendingIncentives)
            {
                incentive.Collected = true;
                incentive.Clear();
            }
            User.PendingIncentives.Clear();
            user.SetFlag("IncentivesCleaned");
            UserManager.Instance.Save(true);
        }
    }

    /// <summary>
    /// FindAll takes a copy, so entries can be removed from PendingIncentives while looping; Clear
    /// cancels each one's notification first.
    /// </summary>
    public void FlushDailyBonusIncentives()
    {
        var dailyBonusIncentives = User.PendingIncentives.FindAll(i => i is DailyBonusCollectIncentive);
        foreach(var incentive in dailyBonusIncentives)
        {
            incentive.Clear();
            User.PendingIncentives.Remove(incentive);
        }
    }

    /// <summary>
    /// Keeps at most one daily bonus incentive by clearing any existing one before adding the new
    /// one.
    /// </summary>
    public void FlushAndCreateDailyBonusIncentive()
    {
        FlushDailyBonusIncentives();
        var dbi = new DailyBonusCollectIncentive();
        dbi.Init();
        User.PendingIncentives.Add(dbi);
    }

    public void FlushWelcomeBackIncentives()
    {
        var bonusIncentives = User.PendingIncentives.FindAll(i => i is WelcomeBackBonusIncentive);
        foreach(var incentive in bonusIncentives)
        {
            incentive.Clear();
            User.PendingIncentives.Remove(incentive);
        }
    }

    /// <summary>
    /// nextBonusAmount is only used to format the notification text.
    /// </summary>
    public void FlushAndCreateWelcomeBackIncentive(int nextBonusAmount)
    {
        FlushWelcomeBackIncentives();
        var incentive = new WelcomeBackBonusIncentive();
        incentive.Init(nextBonusAmount);
        User.PendingIncentives.Add(incentive);
    }
    
	/// <summary>
	/// Same copy-then-remove pattern as the other flush methods, restricted to SaleIncentive
	/// entries.
	/// </summary>
	public void FlushSaleIncentives()
	{
		var sales = User.PendingIncentives.FindAll(i => i is SaleIncentive);
        foreach(var sale in sales)
        {
            sale.Clear();
            User.PendingIncentives.Remove(sale);
        }
	}

	/// <summary>
	/// Replaces any pending sale incentive with one new instance.
	/// </summary>
	public void FlushAndCreateSaleIncentive()
	{
		FlushSaleIncentives();
		var sale = new SaleIncentive();
		sale.Init();
		User.PendingIncentives.Add(sale);
	}

    public void FlushEventStartIncentives()
    {
        var eventStarts = User.PendingIncentives.FindAll(i => i is EventStartIncentive);
        foreach(var eventStart in eventStarts)
        {
            eventStart.Clear();
            User.PendingIncentives.Remove(eventStart);
        }
    }

    /// <summary>
    /// The old event-start incentives are removed even when no next event exists, in which case
    /// none replaces them.
    /// </summary>
    public void FlushAndCreateEventStartIncentive()
    {
        FlushEventStartIncentives();
        if(GameEventManager.Instance.NextEvent != null)
        {
            var eventStart = new EventStartIncentive();
            eventStart.Init();
            User.PendingIncentives.Add(eventStart);
        }
    }

    /// <summary>
    /// Removes existing noon incentives and adds the configured AfterNoonIncentive when one is set.
    /// </summary>
    public void FlushAndCreateNoonIncentive()
    {
        var noons = User.PendingIncentives.FindAll(i => i is NoonIncentive);
        foreach(var incentive in noons)
        {
            incentive.Clear();
            User.PendingIncentives.Remove(incentive);
        }
        if(PlatformConstants.AfterNoonIncentive != null)
        {
            // The shared object itself is added, not a copy.
            User.PendingIncentives.Add(PlatformConstants.AfterNoonIncentive);
        }
    }

    /// <summary>
    /// Appends every configured retention incentive as is; entries already present are not checked.
    /// </summary>
    public void BuildInstallIncentives()
    {
        User.PendingIncentives.AddRange(PlatformConstants.RetentionIncentives);
    }

    /// <summary>
    /// Admin tool that pulls each notification incentive's target earlier by time, never earlier
    /// than five seconds from now. The expiry and any retention cancel range move by the same
    /// amount, then the notification is rescheduled and the user saved.
    /// </summary>
    public void AdminShift(TimeSpan time)
    {
        foreach(var i in User.PendingIncentives)
        {
            if(i is NotifIncentive)
            {
                var notifIncentive = i as NotifIncentive;
                var newTime = notifIncentive.TargetTime - time;
                // Example: a target two hours away shifted by three hours would land an hour in
                // the past, so it becomes now plus five seconds instead.
                if(newTime < DateTime.UtcNow)
                {
                    newTime = DateTime.UtcNow + new TimeSpan(0, 0, 5);
                }
                // The actual shift after clamping; in that example it is about minus two hours,
                // and the same value is applied to ExpireTime and the cancel range.
                var timeDiff = newTime - notifIncentive.TargetTime;

                notifIncentive.ExpireTime += timeDiff;
                notifIncentive.TargetTime = newTime;
                notifIncentive.Notif.TargetTime = newTime;
                if(notifIncentive is RetentionIncentive)
                {
                    (notifIncentive as RetentionIncentive).CancelRangeMin += timeDiff;
                    (notifIncentive as RetentionIncentive).CancelRangeMax += timeDiff;
                }

                notifIncentive.Refresh();
            }
        }
        UserManager.Instance.Save(true);
    }

    /// <summary>
    /// One line per pending incentive with its name or type name, target and expiry, each ending in
    /// CRLF.
    /// </summary>
    public string BuildStateText()
    {
        var sb = new StringBuilder();
        foreach(var i in User.PendingIncentives)
        {
            string name = i is ConfiguredIncentive ? (i as ConfiguredIncentive).Name : i.GetType().ToString();
            sb.Append(name + " Target: " + i.TargetTime.ToString() + " Expire: " + i.ExpireTime.ToString() + "\r\n");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns, in list order, every config whose trigger is of type T, accepts triggerParams and
    /// whose conditions all hold.
    /// </summary>
    public List<NotificationConfig> GetTriggeredNotifications<T, U>(U triggerParams) where T : Trigger where U : TriggerParams 
    { 
        var possibles = new List<NotificationConfig>();
        foreach(var notifConfig in NotificationConfigs)
        {
            if(!(notifConfig.Trigger is T) || !notifConfig.Trigger.IsValid(triggerParams) || !Condition.AreConditionsValid(notifConfig.Conditions))
            {
                continue;
            }
            possibles.Add(notifConfig);
        }
        return possibles;
    }

    /// <summary>
    /// Schedules a ConfiguredIncentive for each matching config, after clearing any pending
    /// configured incentive whose ForcedNotifID equals one of those configs' ForcedID, so a
    /// re-triggered notification replaces its earlier copy instead of adding a second.
    /// </summary>
    public void ScheduleTriggeredNotifications<T, U>(U triggerParams) where T : Trigger where U : TriggerParams 
    {
        var configs = Instance.GetTriggeredNotifications<T, U>(triggerParams);
        // A copy from FindAll, so removing from PendingIncentives inside the loop is allowed.
        var pendIncentives = User.PendingIncentives.FindAll(i => i is ConfiguredIncentive);
        foreach(var incentive in pendIncentives) {
            // this does not compensate for auto-promoting, we only modify the prescribed datetime for the notif, the user model remains unchanged and stateless. It is up to the trigger to make sure that it is appropriate for store state.
            if(configs.Any(config => config.ForcedID == (incentive as ConfiguredIncentive).ForcedNotifID)) {
                // Clear cancels the scheduled notification before the entry is dropped.
                incentive.Clear();
                User.PendingIncentives.Remove(incentive);           
            }
        }
        foreach(var config in configs)
        {
            var confInc = new ConfiguredIncentive();
            confInc.Init(config);
            User.PendingIncentives.Add(confInc);
        }
    }
}

/// <summary>
/// Incentive tied to a local notification: Refresh schedules it again and Clear cancels it before
/// the base behavior runs. ForcedNotifID is the key the manager uses to find incentives to replace.
/// </summary>
public class NotifIncentive : Incentive
{
    public Notif Notif;
    public int ForcedNotifID;
    public NotifIncentive() : base() {}

    /// <summary>
    /// Firing is skipped when no notification is attached.
    /// </summary>
    public override void Refresh()
    {
        if(Notif != null)
        {
            Notif.Fire();
        }
        base.Refresh();
    }

    /// <summary>
    /// Cancels the pending notification so a removed incentive never shows one.
    /// </summary>
    public override void Clear()
    {
        if(Notif != null)
        {
            Notif.Cancel();
        }
        base.Clear();
    }

    /// <summary>
    /// Builds a new instance whose Reward and Notif are copied through their own DeepCopy, so
    /// changing the copy leaves this instance's reward list and notification unchanged.
    /// </summary>
    override public Incentive DeepCopy()
    {
        return new NotifIncentive
        {
            Collected           = Collected,
            Reward              = Reward != null ? Reward.DeepCopy() : null,
            CreationTime        = CreationTime,
            TargetTime          = TargetTime,
            ExpireTime          = ExpireTime,
            Notif               = Notif.DeepCopy(),
            ForcedNotifID       = ForcedNotifID,
        };
    }
}

/// <summary>
/// Daily bonus reminder; every instance shares the ForcedNotifID set in Init, and
/// FlushAndCreateDailyBonusIncentive keeps only one in the pending list.
/// </summary>
public class DailyBonusCollectIncentive : NotifIncentive
{
    public DailyBonusCollectIncentive() : base() {}
    /// <summary>
    /// Fills every field from the current user and time, schedules the notification immediately and
    /// returns this so the caller can add it directly.
    /// </summary>
    public Incentive Init()
    {
        ForcedNotifID   = 2000;
        CreationTime    = DateTime.UtcNow;
        // The target is DailyBonusMinuteDuration minutes from now, passed through
        // Util.EnsureGoodTiming.
        TargetTime      = Util.EnsureGoodTiming(DateTime.UtcNow + TimeSpan.FromMinutes(UserManager.Instance.User.DailyBonusMinuteDuration));
        // MaxValue means it never expires, so CollectRewards grants it whenever its target time
        // has passed.
        ExpireTime      = DateTime.MaxValue;

        Notif = new Notif
        {
            CreationTime    = CreationTime,
            TargetTime      = TargetTime,
            Title           = GameStrings.DailyBonusIncentiveTitle,
            Subtitle        = GameStrings.DailyBonusIncentiveSubtitle,
            TitleAndSub     = GameStrings.DailyBonusIncentiveTitleAndSub,
            ForcedID        = ForcedNotifID,
        };
        Reward = new List<Resource>{ new Resource {Name = "DailyBonusNotifCollect", Count = 1} };

        // Scheduled here, so a caller does not need to call Refresh after Init.
        Notif.Fire();
        return this;
    }

     /// <summary>
     /// Copies every field including ForcedNotifID, so the copy keeps its type and notification ID.
     /// </summary>
     override public Incentive DeepCopy()
    {
        return new DailyBonusCollectIncentive
        {
            Collected           = Collected,
            Reward              = Reward != null ? Reward.DeepCopy() : null,
            CreationTime        = CreationTime,
            TargetTime          = TargetTime,
            ExpireTime          = ExpireTime,
            Notif               = Notif.DeepCopy(),
            ForcedNotifID       = ForcedNotifID,
        };
    }
}

/// <summary>
/// Welcome-back reminder aimed at 20:00 local time on the next calendar day; its reward is a single
/// marker resource.
/// </summary>
public class WelcomeBackBonusIncentive : NotifIncentive
{
    public WelcomeBackBonusIncentive() : base() {}
    /// <summary>
    /// nextBonusAmount only appears in the formatted title texts.
    /// </summary>
    public Incentive Init(int nextBonusAmount)
    {
        ForcedNotifID   = 2001;
        CreationTime    = DateTime.UtcNow;
        double hoursUntilTarget = 0;
        DateTime now = DateTime.Now;
        // Before 20:00 local, 44 minus the current hour lands on 20:00 tomorrow, for example 10:00
        // gives 34 hours. From 20:00 on, 24 minus the hours past 20 also gives 20:00 tomorrow, for
        // example 21:00 gives 23 hours. The offset is then added to UTC now.
        if(now.TimeOfDay.TotalHours < 20)
            hoursUntilTarget = (44 - DateTime.Now.TimeOfDay.TotalHours);
        else
            hoursUntilTarget = (24 - (DateTime.Now.TimeOfDay.TotalHours - 20));
        TargetTime      = DateTime.UtcNow + TimeSpan.FromHours(hoursUntilTarget);
        ExpireTime      = DateTime.MaxValue;

        Notif = new Notif
        {
            CreationTime    = CreationTime,
            TargetTime      = TargetTime,
            Title           = string.Format(GameStrings.WelcomeBackBonusIncentiveTitle, nextBonusAmount),
            Subtitle        = GameStrings.WelcomeBackBonusIncentiveSubtitle,
            TitleAndSub     = string.Format(GameStrings.WelcomeBackBonusIncentiveTitleAndSub, nextBonusAmount),
            ForcedID        = ForcedNotifID,
        };
        Reward = new List<Resource>{ new Resource {Name = "WelcomeBackBonusNotifCollect", Count = 1} };

        Notif.Fire();
        return this;
    }

     override public Incentive DeepCopy()
    {
        return new WelcomeBackBonusIncentive
        {
            Collected           = Collected,
            Reward              = Reward != null ? Reward.DeepCopy() : null,
            CreationTime        = CreationTime,
            TargetTime          = TargetTime,
            ExpireTime          = ExpireTime,
            Notif               = Notif.DeepCopy(),
            ForcedNotifID       = ForcedNotifID,
        };
    }
}


/// <summary>
/// Retention reminder a given number of days after install, carrying a credit reward and a marker
/// resource named after the day count, plus a cancel range covering the local day of the target.
/// </summary>
public class RetentionIncentive : NotifIncentive
{
    /// <summary>
    /// Start and end of the local calendar day that holds TargetTime, kept on the same clock as
    /// TargetTime; AdminShift moves both together with the target.
    /// </summary>
    public DateTime CancelRangeMin;
    public DateTime CancelRangeMax;

    public RetentionIncentive() : base() {}
    /// <summary>
    /// daysFromNow sets the target and the marker resource name, and rewardAmount sets both the
    /// credit count and the text. The expiry is one day after the target.
    /// </summary>
    public Incentive Init(double daysFromNow, int rewardAmount, int forcedID)
    {
        ForcedNotifID   = forcedID;
        CreationTime    = DateTime.UtcNow;
        TargetTime      = Util.EnsureGoodTiming(DateTime.UtcNow + TimeSpan.FromDays(daysFromNow));
        var timelocalized = Util.ConvertToLocal(TargetTime);
        // Subtracting the local time of day reaches local midnight. For a target at 15:00 local,
        // Min is the target minus 15 hours and Max below is the target plus 9 hours, the next
        // midnight.
        CancelRangeMin  = TargetTime - TimeSpan.FromHours(timelocalized.TimeOfDay.TotalHours);
        CancelRangeMax  = TargetTime + TimeSpan.FromHours(24 - timelocalized.TimeOfDay.TotalHours);
        ExpireTime      = TargetTime + TimeSpan.FromDays(1);

        Notif = new Notif
        {
            CreationTime    = CreationTime,
            TargetTime      = TargetTime,
            Title           = string.Format(GameStrings.RetentionIncentiveTitle, rewardAmount),
            Subtitle        = string.Format(GameStrings.RetentionIncentiveSubtitle, rewardAmount),
            TitleAndSub     = string.Format(GameStrings.RetentionIncentiveTitleAndSub, rewardAmount),
            ForcedID        = ForcedNotifID,
        };
        // The marker name embeds daysFromNow, so 3 gives "RetentionD3Collect"; CollectRewards
        // grants both resources through UpdateResources.
        Reward = new List<Resource>{ 
            new Resource {Name = "Credits", Count = rewardAmount},
            new Resource {Name = "RetentionD" + daysFromNow + "Collect", Count = 1}
        };

        Notif.Fire();
        return this;
    }

    /// <summary>
    /// Unlike the other subclasses, also copies both cancel-range bounds.
    /// </summary>
    override public Incentive DeepCopy()
    {
        return new RetentionIncentive
        {
            Collected           = Collected,
            Reward              = Reward != null ? Reward.DeepCopy() : null,
            CreationTime        = CreationTime,
            TargetTime          = TargetTime,
            ExpireTime          = ExpireTime,
            Notif               = Notif.DeepCopy(),
            ForcedNotifID       = ForcedNotifID,
            CancelRangeMin      = CancelRangeMin,
            CancelRangeMax      = CancelRangeMax,
        };
    }
}
