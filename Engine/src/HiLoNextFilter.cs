/*
 * Declares four next-card filter values, numbered 0 to 3, with Fail last.
 */
namespace Engine
{
    public enum HiLoNextFilter
    {
        Random=0, LogicalOrRandom, LogicalOnlyCentered, Fail
    }
}
