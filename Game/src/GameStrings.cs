using UnityEngine;

/// <summary>
/// Player-facing notification and rating texts. Entries holding {0} are format strings and expect
/// exactly one argument when filled in.
/// </summary>
public class GameStrings
{
    // Should contain 60 or less characters
    public static string DailyBonusIncentiveTitle = "Your credit bonus is ready to collect!";

    // Should contain 53 or less characters
    public static string DailyBonusIncentiveSubtitle = "Get your free credits now!";

    // Should contain 120 or less characters
    public static string DailyBonusIncentiveTitleAndSub = "Your credit bonus is ready to collect! Get your free credits now!";

    // Should contain 60 or less characters
    public static string WelcomeBackBonusIncentiveTitle = "{0} FREE credits are waiting to be claimed.";

    // Should contain 53 or less characters
    public static string WelcomeBackBonusIncentiveSubtitle = "Play Slots of War today!";

    // Should contain 120 or less characters
    public static string WelcomeBackBonusIncentiveTitleAndSub = "{0} FREE credits are waiting to be claimed. Play Slots of War today!";

    // Should contain 60 or less characters
    public static string RetentionIncentiveTitle = "You won {0} FREE bonus credits!";

    // Should contain 53 or less characters
    public static string RetentionIncentiveSubtitle = "Play Slots of War and win big!";

    // Should contain 120 or less characters
    public static string RetentionIncentiveTitleAndSub = "You won {0} FREE bonus credits! Play Slots of War and win big!";

    // Should contain 60 or less characters
    public static string NoonIncentiveTitle = "Free Credits! Slots of War, baby!";

    // Should contain 53 or less characters
    public static string NoonIncentiveSubtitle = "You've already won free credits!";

    // Should contain 120 or less characters
    public static string NoonIncentiveTitleAndSub = "Slots of War, baby! Here's some free credits!";

    // Should contain 60 or less characters
    public static string SaleIncentiveTitle = "A sale just started!";

    // Should contain 53 or less characters
    public static string SaleIncentiveSubtitle = "Play now for great deals on credits!";

    // Should contain 120 or less characters
    public static string SaleIncentiveTitleAndSub = "A sale just started! Play now for great deals on credits!";

    /// <summary>
    /// The rate-app texts carry no length note, unlike the notification texts above.
    /// </summary>
    public static string RateAppDialogText = "Share your love of Slots and rate this game!";
    public static string RateAppFeedbackText = "If you have any suggestions or trouble with the game, please contact us!";

    /// <summary>
    /// The two request texts are separate lines of one prompt, so each can be changed without
    /// touching the other.
    /// </summary>
    public static string RateAppRequestText1 = "Lady luck treating you well? Give Slots of War a review!";
    public static string RateAppRequestText2 = "5 Star reviews help us keep free updates coming.";
    
    // Should contain 120 or less characters
    public static string HighRollerRequirementText = "You require at least {0} credits to enter the Penthouse.";

}
