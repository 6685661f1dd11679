/*
 * Gives each severity level several alias names; SEVERITY_FATAL is 4, above Info's 3, so the
 * numbers do not rank seriousness.
 */
namespace Quest.QP5 {
    public enum Severity {
        Info = 3,
        Information = 3,
        Informational = 3,
        SEVERITY_INFO = 3,
        Warning = 2,
        SEVERITY_WARN = 2,
        Error = 1,
        SEVERITY_ERROR = 1,
        SEVERITY_FATAL = 4
    }
}
