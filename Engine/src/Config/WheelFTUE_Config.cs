/*
 * Declares the wheel FTUE types and the wheel reward types, with most reward values numbered
 * explicitly.
 */
namespace Engine.Config
{
    public enum WheelFTUEType
    {
        Wheel, 
        BonusGame
    }

    public enum WheelRewardType
    {
        BonusGame = 0,
        SmallCredit = 1,
        MediumCredit = 2,
        LargeCredit = 3,
        MassiveCredit = 4,
        PlayerXP=5,
        PlayerXP2=6,
        /// <summary>
        /// Has no explicit value, so it takes 7, one past PlayerXP2.
        /// </summary>
        FreeSpin
    }
}
