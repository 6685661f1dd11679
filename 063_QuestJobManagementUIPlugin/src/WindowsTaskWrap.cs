/*
 * Read-only adapter that shows a job through the IWindowsTask interface. Each property reads the
 * wrapped job when it is accessed, so values follow later changes to the job. The job's fields map
 * onto the interface under other names, such as AppName to Application and Description to Comment.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Analyst;
using Quest.JobManagement;

namespace Quest.JobManagement.UI.Plugin
{
    public class WindowsTaskWrap : IWindowsTask
    {
        /// <summary>
        /// The wrapped job, set once by the constructor and never replaced.
        /// </summary>
        private ISTJob m_task;

        public WindowsTaskWrap(ISTJob task)
        {
            m_task = task;
        }

        #region Implementation of IWindowsTask

        public string Name
        {
            get { return m_task.Name; }
        }

        public string Application
        {
            get { return m_task.AppName; }
        }

        public string Parameters
        {
            get { return m_task.Parameters; }
        }

        public string WorkingDirectory
        {
            get { return m_task.WorkDir; }
        }

        public string Comment
        {
            get { return m_task.Description; }
        }

        public DateTime NextRunTime
        {
            get { return m_task.NextRunDate; }
        }

        public DateTime LastRunTime
        {
            get { return m_task.LastRunDate; }
        }

        public bool Enabled
        {
            get { return m_task.Enabled; }
        }

        /// <summary>
        /// Builds a new list of schedule descriptions on each read, in the job's order, so editing
        /// the returned list never changes the job.
        /// </summary>
        public IList<string> Schedules
        {
            get
            {
                List<string> list = new List<string>();
                foreach(ISchedule s in m_task.Schedules)
                {
                    list.Add(s.Description);
                }
                return list;
            }
        }
        public string FileName
        {
            get { return m_task.FileName; }
        }
        #endregion
    }
}
