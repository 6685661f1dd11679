/*
 * Whether a scheduled job runs now or later.
 */
namespace Quest.Toad.Publishing
{
    public enum SchedulingType
    {
        Now,
        Later
    };
}
