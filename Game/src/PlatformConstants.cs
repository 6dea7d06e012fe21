/*
 * Holds the game's static settings and a registry of service configuration objects built once in
 * the static constructor. Callers fetch a config by type through GetConfig, which returns the
 * first registered object whose runtime type matches exactly, so registration order decides ties.
 * VIPConfig is the exception: two are registered, and the user's DDEconStatus picks one by its
 * Economy value. Public fields such as version strings, support contacts, starting credits and
 * incentives are read directly.
 */
using UnityEngine;
using Engine;
using System.Collections.Generic;
using Astro.Api;
using System;
using System.Linq;

public class PlatformConstants
{
    /// <summary>
    /// Holds configs of unrelated types, so lookups filter by runtime type and cast; the static
    /// constructor replaces this initial list with its own.
    /// </summary>
    private static readonly List<System.Object> PlatformConfigs = new List<System.Object>();

    public static IPersistence[] Persistence = new IPersistence[] { new LocalFilePersistence() };

    /// <summary>
    /// Both incentives are assigned in the static constructor, which runs before any static member
    /// is first read.
    /// </summary>
    public static List<Incentive> RetentionIncentives;
    public static Incentive AfterNoonIncentive;

    public static string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    public static string FACEBOOK_STAGING_APP_ID = "YOUR_FACEBOOK_STAGING_APP_ID";

    public static string FACEBOOK_LIKE_URL = "https://www.facebook.com/slotsofwar/";

    public static string APP_PREFIX = "wso";
    /// <summary>
    /// Also passed to the link config registered near the end of the static constructor.
    /// </summary>
    public static string LINK_SCHEME = "WarSlotsOne"; // Cross app bridges

    public static string GAME_VERSION = "1.2.0";
    public static string STATS_GAME_VERSION = "1.2.0";
    public static string APP_TYPE = "slots";
    public static string REMOTE_BASE = "https://assets.example";
    /// <summary>
    /// Static initializers run in text order, so REMOTE_BASE must stay declared above this line, or
    /// the concatenation would see null and yield only the suffix.
    /// </summary>
    public static string REMOTE_GAME_BASE = PlatformConstants.REMOTE_BASE + "/WarSlotsOne";

    public static string SUPPORT_EMAIL = "support@slots.example";
    public static string SUPPORT_EMAIL_VIP = "vip@slots.example";
    public static string SUPPORT_FAQ = "https://help.slots.example/hc/en-us";

    public static string HIGHEST_WIN_LEADERBOARD_NAME = "WSOHighestWinLeaderboard";
    public static PurchaseManager PurchaseManager = new PurchaseManager();

	public static double StartingCredits = 5000000;

    /// <summary>
    /// Field initializers have already run when this body starts; each config's values are set by
    /// its initializer before it is added to the list.
    /// </summary>
    static PlatformConstants()
    {
        // Configs created here sit first in the list, ahead of everything appended later with Add.
        PlatformConfigs = new List<System.Object>()
        {
			new AdjustConfig("YOUR_ADJUST_APP_TOKEN", "YOUR_ADJUST_EVENT_TOKEN_1", "YOUR_ADJUST_EVENT_TOKEN_2", "YOUR_ADJUST_EVENT_TOKEN_3"),
            new ChartboostConfig("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE"),
            new GooglePaymentConfig("YOUR_GOOGLE_PLAY_PUBLIC_KEY"),
            new RateAppConfig("market://details?id=com.CalreTro.WarSlotsOne"),
            new AdMobConfig("YOUR_ADMOB_UNIT_ID_1", "YOUR_ADMOB_UNIT_ID_2", null),
			new ApplovinConfig(), // Cross-Promo    
        };

        
        // Retention
        // Day 1
        // Open facebook
        // User either claimed credits or not - appropriate message
        // After noon
        // User either has the credits or not - appropriate message
        RetentionIncentives = new List<Incentive>()
        {
            new RetentionIncentive().Init(1, 50000, 11000),
            new RetentionIncentive().Init(2, 50000, 12000),
            new RetentionIncentive().Init(3, 50000, 13000),
            new RetentionIncentive().Init(5, 50000, 14000),
            new RetentionIncentive().Init(7, 50000, 15000)
        };
        
        
        AfterNoonIncentive = new NoonIncentive().Init(50000);

        PlatformConfigs.Add(new AmplitudeConfig("YOUR_AMPLITUDE_KEY_1", "YOUR_AMPLITUDE_KEY_2")); // All
        PlatformConfigs.Add(new ParseConfig("YOUR_PARSE_APP_ID", "YOUR_PARSE_KEY_1", "YOUR_PARSE_KEY_2"));
        PlatformConfigs.Add(new BugsnagConfig("YOUR_BUGSNAG_API_KEY", Bugsnag.LogSeverity.Error));
        PlatformConfigs.Add(new SingularConfig("YOUR_SINGULAR_API_KEY")); // All

		// War
		PlatformConfigs.Add(new FacebookConfig 
        { 
			CreditGrantOnSignup = 1000,			
		});
		PlatformConfigs.Add(new FacebookGiftConfig
			{
				Gifts = new List<OpenGraphGift> 
				{ 
					new OpenGraphGift
					{                        
						ObjectId = "YOUR_OPEN_GRAPH_OBJECT_ID",
						Title = "Send Credits to your friends",
						Message = "Gift free credits to your friends",
						Data = "{\"type\":\"credits\"}"
					}
				}
			});

        // The config is changed in place; because the list holds that same object, GetConfig later
        // returns it with both incentives set.
        var config = PlatformConfigs.FirstOrDefault(o => o is RateAppConfig) as RateAppConfig;

        if (config != null)
        {
            config.CreditIncentive = 1000000;
			config.CreditReviewIncentive = 2000000;
        }

		// Registered before the Economy 1 set, so this is the VIPConfig GetConfig returns when
		// DDEconStatus is Off. Its eight tiers rise by PointRequirement from 0 to 1,000,000.
		PlatformConfigs.Add(new VIPConfig
			{
				PointsEarnedPerDollar = 0,
				GrandFatherCreditsPerDollar = 0.00f,
                Economy = 0,
				Tiers = new VIPTier[] 
				{
					new VIPTier { Name = "Bronze", CreditBonusPercent = 0.0f, DailyBonusPercent = 0.0f, PointRequirement = 0, TierColor = Util.GetColor(117, 62, 33, 255) },
					new VIPTier { Name = "Silver", CreditBonusPercent = 0.1f, DailyBonusPercent = 1.5f, PointRequirement = 500, TierColor = Util.GetColor(104, 104, 104, 255) },
					new VIPTier { Name = "Gold", CreditBonusPercent = 0.3f, DailyBonusPercent = 2.0f, PointRequirement = 2500, TierColor = Util.GetColor(180, 134, 20, 255) },
					new VIPTier { Name = "Sapphire", CreditBonusPercent = 0.5f, DailyBonusPercent = 3.0f, PointRequirement = 12500, TierColor = Util.GetColor(00, 50, 95, 255) },
					new VIPTier { Name = "Emerald", CreditBonusPercent = 0.75f, DailyBonusPercent = 5.0f, PointRequirement = 40000, TierColor = Util.GetColor(01, 66, 13, 255) },
					new VIPTier { Name = "Ruby", CreditBonusPercent = 1.0f, DailyBonusPercent = 7.0f, PointRequirement = 100000, TierColor = Util.GetColor(102, 00, 00, 255) },
					new VIPTier { Name = "Diamond", CreditBonusPercent = 1.5f, DailyBonusPercent = 10.0f, PointRequirement = 500000, TierColor = Util.GetColor(74, 161, 154, 255) },
					new VIPTier { Name = "Black", CreditBonusPercent = 2.0f, DailyBonusPercent = 15.0f, PointRequirement = 1000000, TierColor = Util.GetColor(57, 37, 85, 255) },
				}
		});


        // Same tier names, point requirements and credit bonuses as the Economy 0 set, with larger
        // daily bonus percentages and no TierColor set; GetConfig picks it only under
        // DDEconStatus.Overhaul.
        PlatformConfigs.Add(new VIPConfig
			{
				PointsEarnedPerDollar = 0,
				GrandFatherCreditsPerDollar = 0.00f,
                Economy = 1,
				Tiers = new VIPTier[] 
				{
					new VIPTier { Name = "Bronze", CreditBonusPercent = 0.0f, DailyBonusPercent = 0.0f, PointRequirement = 0 },
					new VIPTier { Name = "Silver", CreditBonusPercent = 0.1f, DailyBonusPercent = 2.0f, PointRequirement = 500 },
					new VIPTier { Name = "Gold", CreditBonusPercent = 0.3f, DailyBonusPercent = 4.0f, PointRequirement = 2500 },
					new VIPTier { Name = "Sapphire", CreditBonusPercent = 0.5f, DailyBonusPercent = 10.0f, PointRequirement = 12500 },
					new VIPTier { Name = "Emerald", CreditBonusPercent = 0.75f, DailyBonusPercent = 15.0f, PointRequirement = 40000 },
					new VIPTier { Name = "Ruby", CreditBonusPercent = 1.0f, DailyBonusPercent = 20.0f, PointRequirement = 100000 },
					new VIPTier { Name = "Diamond", CreditBonusPercent = 1.5f, DailyBonusPercent = 30.0f, PointRequirement = 500000 },
					new VIPTier { Name = "Black", CreditBonusPercent = 2.0f, DailyBonusPercent = 40.0f, PointRequirement = 1000000 },
				}
		});
        
        PlatformConfigs.Add(new BranchData(LINK_SCHEME, "YOUR_BRANCH_KEY")); // WarSlotsOne Definition - Cross app bridges
        
		PlatformConfigs.Add(new UXConfig
			{
				VariableWinSpeed = true,
                		FadeoutTransitionToLobby = true,
				SpinLossPause = 0.0f,
				SpinStandardWinPause = 0.25f,
				SpinBigWinPause = 0.5f,
				SpinAcceleration = 0.15f,
				ShiftDelay = 0.1f,
				ShiftSymbolSpeed = 0.15f,
				ShiftStepDelay = 0.15f,
				AnticipationSpeed = 2,
				AnticipationTime = 1.5f,
				BigWinMaxDuration = 5,
        });

        PlatformConfigs.Add(new MissionAppConfig()
        {
			DisableLeveling = true,
			StartingEnergyCost = 5,
			EnergyCostIncrement = 5,
			EnergyExtendRatio = 0.05,
        });

		PlatformConfigs.Add(new ResourceConfig()
			{
				PurchasePageName = "SecondaryPage",
				ResourceName = "Energy",
			});

		PlatformConfigs.Add(new DailyBonusConfig()
			{
				StreakMultiplier = 500000,
			});

		PlatformConfigs.Add(new Astro.Api.AstroConfig("https://astro.example", "war-slots-one", 30f, 4));
    }


    /// <summary>
    /// ConfigType must be a class so the as cast can yield null when nothing matches.
    /// </summary>
    public static ConfigType GetConfig<ConfigType>() where ConfigType : class
    {
        if (PlatformConfigs == null)
        {
            return null;
        }

        var type = typeof(ConfigType);
        // Only VIPConfig gets economy-specific selection; every other type falls through to the
        // exact-type search at the end.
        if (type == typeof(VIPConfig))
        {
            if (UserManager.Instance.GetDDEconStatus() != DDEconStatus.Off)
            {
                // Overhaul selects the Economy 1 set; any other status except Off selects Economy
                // 0.
                if (UserManager.Instance.GetDDEconStatus() == DDEconStatus.Overhaul)
                {
                    return PlatformConfigs.FirstOrDefault(config => config.GetType() == type && (config as VIPConfig).Economy == 1) as ConfigType;
                } 
                else 
                {
                    return PlatformConfigs.FirstOrDefault(config => config.GetType() == type && (config as VIPConfig).Economy == 0) as ConfigType;
                }
            }
        }

        // Matching uses GetType() equality, so asking for a base class or interface returns null
        // even when a derived config is registered. VIPConfig also reaches this line when
        // DDEconStatus is Off, which yields the first one registered, the Economy 0 set.
        return PlatformConfigs.FirstOrDefault(config => config.GetType() == type) as ConfigType;
    }
}
