/*
 * Day flags stored in a short, one bit per day, so Monday | Friday is 34.
 */
namespace Quest.Toad.Util
{
    [System.Flags]
    public enum DaysOfTheWeek : short
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }
}
