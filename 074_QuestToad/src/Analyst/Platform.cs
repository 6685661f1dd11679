using System;

namespace Quest.Toad.Analyst
{
    /// <summary>
    /// What a scheduling service may schedule on: Windows scheduled tasks (WindowsXp) and SQL
    /// Server Agent jobs (WindowsServer2003). The values are those of the job manager's platforms.
    /// </summary>
    [Flags]
    public enum Platform
    {
        WindowsXp = 1,
        WindowsServer2003 = 2
    }
}
