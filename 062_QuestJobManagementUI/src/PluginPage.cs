namespace Quest.JobManagement.UI
{
    /// <summary>
    /// The page that the navigation panel has active.
    /// </summary>
    public enum PluginPage
    {
        NoPage,
        Scheduler,
        AllJobs,
        Report
    }
}
