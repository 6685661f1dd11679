/*
 * Three fractional-second units, finest first: nanoseconds, microseconds, milliseconds.
 */
namespace Quest.Toad.Grid
{
    public enum PartOfSeconds
    {
        Nanoseconds,
        Microseconds,
        Milliseconds
    }
}
