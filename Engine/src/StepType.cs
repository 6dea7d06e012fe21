/*
 * Declares step types with explicit values: Standard is 0, WithinDeath is 1 and Death is 2.
 */
namespace Engine
{
    public enum StepType
    {
        Standard = 0,
        WithinDeath =1,
        Death=2
    }
}
