/*
 * Each class is a plain holder with no logic and no validation. The service settings take their
 * values in a constructor and keep them read-only. The game feature settings are open property
 * bags that start at their defaults (null, 0 or false) until something assigns them.
 */
using System.Collections.Generic;
using UnityEngine;

// The service and game settings that PlatformConstants keeps and GetConfig<T> hands out.

public class AdjustConfig
{
    /// <summary>
    /// The four tokens are stored exactly as passed; a null or empty token is kept as it is.
    /// </summary>
    public AdjustConfig(string appToken, string eventToken1, string eventToken2, string eventToken3)
    {
        AppToken = appToken;
        EventToken1 = eventToken1;
        EventToken2 = eventToken2;
        EventToken3 = eventToken3;
    }

    public string AppToken { get; private set; }
    public string EventToken1 { get; private set; }
    public string EventToken2 { get; private set; }
    public string EventToken3 { get; private set; }
}

public class ChartboostConfig
{
    public ChartboostConfig(string appId, string appSignature)
    {
        AppId = appId;
        AppSignature = appSignature;
    }

    public string AppId { get; private set; }
    public string AppSignature { get; private set; }
}

/// <summary>
/// The key is kept only as the string given; nothing here parses or checks it.
/// </summary>
public class GooglePaymentConfig
{
    public GooglePaymentConfig(string publicKey)
    {
        PublicKey = publicKey;
    }

    public string PublicKey { get; private set; }
}

/// <summary>
/// StoreUrl is fixed at construction, but the two credit amounts are settable and stay 0 until
/// assigned.
/// </summary>
public class RateAppConfig
{
    public RateAppConfig(string storeUrl)
    {
        StoreUrl = storeUrl;
    }

    public string StoreUrl { get; private set; }
    public int CreditIncentive { get; set; }
    public int CreditReviewIncentive { get; set; }
}

public class AdMobConfig
{
    /// <summary>
    /// The array is stored by reference, so changing its elements later also changes what
    /// TestDeviceIds returns.
    /// </summary>
    public AdMobConfig(string bannerUnitId, string interstitialUnitId, string[] testDeviceIds)
    {
        BannerUnitId = bannerUnitId;
        InterstitialUnitId = interstitialUnitId;
        TestDeviceIds = testDeviceIds;
    }

    public string BannerUnitId { get; private set; }
    public string InterstitialUnitId { get; private set; }
    public string[] TestDeviceIds { get; private set; }
}

/// <summary>
/// Cross-promotion; it needs no settings.
/// </summary>
public class ApplovinConfig
{
}

public class AmplitudeConfig
{
    public AmplitudeConfig(string apiKey, string secondaryApiKey)
    {
        ApiKey = apiKey;
        SecondaryApiKey = secondaryApiKey;
    }

    public string ApiKey { get; private set; }
    public string SecondaryApiKey { get; private set; }
}

public class ParseConfig
{
    public ParseConfig(string appId, string clientKey, string restKey)
    {
        AppId = appId;
        ClientKey = clientKey;
        RestKey = restKey;
    }

    public string AppId { get; private set; }
    public string ClientKey { get; private set; }
    public string RestKey { get; private set; }
}

/// <summary>
/// NotifyLevel reuses the Bugsnag library's own LogSeverity enum, so it takes only that enum's
/// values.
/// </summary>
public class BugsnagConfig
{
    public BugsnagConfig(string apiKey, Bugsnag.LogSeverity notifyLevel)
    {
        ApiKey = apiKey;
        NotifyLevel = notifyLevel;
    }

    public string ApiKey { get; private set; }
    public Bugsnag.LogSeverity NotifyLevel { get; private set; }
}

public class SingularConfig
{
    public SingularConfig(string apiKey)
    {
        ApiKey = apiKey;
    }

    public string ApiKey { get; private set; }
}

public class BranchData
{
    public BranchData(string linkScheme, string branchKey)
    {
        LinkScheme = linkScheme;
        BranchKey = branchKey;
    }

    public string LinkScheme { get; private set; }
    public string BranchKey { get; private set; }
}

public class FacebookConfig
{
    public int CreditGrantOnSignup { get; set; }
}

public class FacebookGiftConfig
{
    /// <summary>
    /// No constructor creates the list, so Gifts is null until assigned, unlike User, which creates
    /// its own lists.
    /// </summary>
    public List<OpenGraphGift> Gifts { get; set; }
}

public class OpenGraphGift
{
    public string ObjectId { get; set; }
    public string Title { get; set; }
    public string Message { get; set; }
    public string Data { get; set; }
}

/// <summary>
/// Tiers is an array left null until set, and the numeric settings default to 0.
/// </summary>
public class VIPConfig
{
    public int PointsEarnedPerDollar { get; set; }
    public float GrandFatherCreditsPerDollar { get; set; }
    public int Economy { get; set; }
    public VIPTier[] Tiers { get; set; }
}

public class VIPTier
{
    public string Name { get; set; }
    public float CreditBonusPercent { get; set; }
    public float DailyBonusPercent { get; set; }
    public int PointRequirement { get; set; }
    /// <summary>
    /// This is a Unity Color with components from 0 to 1. Util.GetColor builds one from 0–255
    /// values; for example, GetColor(255, 128, 0, 255) gives (1, 0.502, 0, 1).
    /// </summary>
    public Color TierColor { get; set; }
}

/// <summary>
/// There is no constructor, so every flag starts false and every timing starts at 0.
/// AnticipationSpeed and BigWinMaxDuration are ints, unlike the float timings, so they cannot hold
/// fractions.
/// </summary>
public class UXConfig
{
    public bool VariableWinSpeed { get; set; }
    public bool FadeoutTransitionToLobby { get; set; }
    public float SpinLossPause { get; set; }
    public float SpinStandardWinPause { get; set; }
    public float SpinBigWinPause { get; set; }
    public float SpinAcceleration { get; set; }
    public float ShiftDelay { get; set; }
    public float ShiftSymbolSpeed { get; set; }
    public float ShiftStepDelay { get; set; }
    public int AnticipationSpeed { get; set; }
    public float AnticipationTime { get; set; }
    public int BigWinMaxDuration { get; set; }
}

public class MissionAppConfig
{
    public bool DisableLeveling { get; set; }
    public int StartingEnergyCost { get; set; }
    public int EnergyCostIncrement { get; set; }
    public double EnergyExtendRatio { get; set; }
}

public class ResourceConfig
{
    public string PurchasePageName { get; set; }
    public string ResourceName { get; set; }
}

/// <summary>
/// An int that stays 0 until assigned.
/// </summary>
public class DailyBonusConfig
{
    public int StreakMultiplier { get; set; }
}
