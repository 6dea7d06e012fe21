/*
 * Declares the double-or-nothing colours: Red is 0, Black is 1 and None is 2.
 */
namespace Engine
{
    public enum DoubleOrNothingColor
    {
        Red = 0,
        Black,
        None
    }
}
