/*
 * Declares two enums: the actions an achievement can track, and whether its progress increments or
 * resets.
 */
namespace Engine.Config
{
    public enum AchievementAction
    {
        Spin,
        Collect,
        Win,
        FreeSpin,
        FiveOfKind,
        BigWin,
        MegaWin,
        EpicWin
    }

    public enum AchievementProgress
    {
        Increment,
        Reset
    }


}
