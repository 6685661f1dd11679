using System;
using System.Collections.Generic;

namespace Quest.Toad.Analyst
{
    /// <summary>
    /// A scheduled task of the computer, as the scheduling service hands it to other documents.
    /// </summary>
    public interface IWindowsTask
    {
        string Name { get; }
        string Application { get; }
        string Parameters { get; }
        string WorkingDirectory { get; }
        string Comment { get; }
        DateTime NextRunTime { get; }
        DateTime LastRunTime { get; }
        bool Enabled { get; }

        /// <summary>
        /// A description of each schedule of the task.
        /// </summary>
        IList<string> Schedules { get; }

        /// <summary>
        /// The file the task is kept in.
        /// </summary>
        string FileName { get; }
    }
}
