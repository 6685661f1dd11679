namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Topics of the job management help file.
    /// </summary>
    public enum HelpTopics
    {
        Job_Options,
        Manage_Jobs_Calendar,
        Manage_Jobs_Calendar_Tab,
        Manage_Jobs_List_Tab,
        Manage_Jobs_Tasks
    }
}
