/*
 * Holds the divisor that the record types use to turn milliseconds into seconds.
 */
namespace Quest.SoX.Reporting
{
    class TimeScale
    {
        public static int MillisecondsPerSecond = 1000;
    }
}
