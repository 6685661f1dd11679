/*
 * Defines log levels from Trace (0) to Error (3), with two aliases of Trace. It also defines a
 * logger whose Write overloads take a message with an optional level and unit name.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public enum LogInfoLevel
    {
        Trace = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        liWhenRequested = Trace, Debug3 = Trace
    }

    public interface ILogger
    {
        void Write(string Message);
        void Write(string Message, LogInfoLevel Level);
        void Write(string Message, LogInfoLevel Level, string UnitName);
    }
}
