/*
 * Declares no named members, so zero is its only default value.
 */
namespace Engine.Config
{
    public enum WildBurstShape
    {
    }
}
