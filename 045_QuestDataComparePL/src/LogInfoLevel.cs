/*
 * Log severities in rising order, from Trace (0) to Error (3).
 */
namespace Quest.DataCompare.PL
{
    public enum LogInfoLevel
    {
        Trace,
        Info,
        Warning,
        Error
    }
}
