namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Kind of jobs the console shows.
    /// </summary>
    public enum Tasks
    {
        SQL,
        SqlServerJob,
        WinSchedulerTask
    }
}
