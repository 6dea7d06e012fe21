/*
 * Declares the four card suits, numbered 0 to 3, with None taking 4.
 */
namespace Engine
{
    public enum DoubleOrNothingCard
    {
        Heart=0,
        Club,
        Spade,
        Diamond,
        None
    }
}
