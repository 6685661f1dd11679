/*
 * Shared option enums for workflow activities (authentication, date ranges and FTP conditions) and
 * three change delegates, each passing the new condition text, connection description or SQL text
 * to its subscribers.
 */
namespace Quest.Toad.Workflow.Activities
{
    public enum AuthenticationMethod
    {
        None,
        AutomaticWithSSLOnConnect
    }

    public enum DateOptions
    {
        None,
        LastWeek,
        LastMonth,
        Custom
    }

    public enum FtpCondition
    {
        None,
        LocalDirectoryExists,
        LocalFileExists,
        RemoteDirectoryExists,
        RemoteFileExists
    }

    public delegate void ConditionChanged(string condition);

    public delegate void ConnectionChanged(Database.ConnectionDescription conn);

    public delegate void SQLChanged(string sql);
}
