namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// What the console loads for the checked servers: the calendar or the job list.
    /// </summary>
    public enum WhatLoad
    {
        Sheduler,
        ListView,
        AutoRefresh
    }
}
