/*
 * Units for repeating a schedule, plus Once and None.
 */
namespace Quest.Toad.Publishing
{
    public enum RepetitionTimeUnit
    {
        Minutes,
        Hours,
        Days,
        Weeks,
        Months,
        Once,
        None
    };
}
