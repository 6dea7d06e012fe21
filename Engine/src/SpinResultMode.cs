/*
 * Declares spin result modes with explicit values: Neutral is 0, Down is 1 and Up is 2.
 */
namespace Engine
{
    public enum SpinResultMode
    {
        Neutral = 0,
        Down = 1,
        Up =2
    }
}
