namespace Engine
{
    public enum ShiftChance
    {
        /// <summary>
        /// Each value up to Five is the number of reels shifted; ShiftBuckets arrays hold one entry
        /// per value, DontCare's last (normally 0).
        /// </summary>
        Zero,
        One,
        Two,
        Three,
        Four,
        Five,
        DontCare
    }
}
