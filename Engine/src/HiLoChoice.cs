/*
 * Declares the high/low choice: Low is 0, Hi is 1 and None is 2.
 */
namespace Engine
{
    public enum HiLoChoice
    {
        Low=0, Hi, None
    }
}
