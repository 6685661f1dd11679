/*
 * Specialises the task console for scheduled tasks on the local machine, looking up the server
 * named by Environment.MachineName and treating it as an ISTServer. Task creation, editing, lookup
 * and selection go through that server's Jobs collection or its GetTaskFromFile, and found jobs
 * are wrapped in WindowsTaskWrap for callers. When the base console reports a new job on the local
 * machine, TaskCreated is raised with the wrapped job. It also replaces the progress form setup
 * and the delete confirmation dialog.
 */
using System;
using Quest.JobManagement.UI.TaskScheduler;
using Quest.JobManagement.UI;
using Quest.JobManagement;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Plugin
{
    public class ConsoleTaskDer : ConsoleTasks
    {
        public event Quest.Toad.Analyst.SchedulingServiceEvent TaskCreated;
        protected override void server_JobAdded(object sender, Quest.JobManagement.JobEventArgs args)
        {
            base.server_JobAdded(sender, args);
            // Case-insensitive match, so a server name that differs from the machine name only in
            // letter case still counts as local.
            if (string.Compare(args.ServerName, Environment.MachineName, true) == 0)
            {
                IServer server = m_servers[args.ServerName];
                ISTJob taskJob = server.Jobs[args.JobName] as ISTJob;
                if (TaskCreated != null)
                {
                    TaskCreated(new Quest.Toad.Analyst.SchedulingServiceEventArgs(new WindowsTaskWrap(taskJob)));
                }
            }
        }
        public Quest.Toad.Analyst.IWindowsTask CreateTask(string maskName, string appName, string parameters, string workDir, DateTime date)
        {
            ISTServer server = m_servers[Environment.MachineName] as ISTServer;
            if(server != null)
            {
                // The name is generated from the mask first so the new job can be found again
                // under it once AddJob succeeds; a failed AddJob or a missing local server gives
                // null.
                string taskName = server.GenerateTaskNameByMask(maskName) ;
                if(AddJob(server, taskName, appName, parameters, workDir, date))
                {
                    ISTJob job = server.Jobs[taskName] as ISTJob;
                    return new WindowsTaskWrap(job);
                }
            }
            return null;
        }

        /// <summary>
        /// Updates a task
        /// </summary>
        /// <param name="fileName">task file</param>
        /// <returns>true if task updated or false otherwise</returns>
        public bool EditTask(string fileName)
        {
            ISTServer server = m_servers[Environment.MachineName] as ISTServer;
            if (server != null)
            {
                // The job is read from the task file and ChangeJob decides the result; a missing
                // local server or a file that yields no job gives false.
                ISTJob job = server.GetTaskFromFile(fileName);

                if (job != null)
                {
                    return ChangeJob(job);
                }
            }

            return false;
        }

        /// <summary>
        /// returns a task that has the given name
        /// </summary>
        /// <param name="taskName">name of a task that we are looking for</param>
        /// <returns>IWindowsTask instance or null</returns>
        public Quest.Toad.Analyst.IWindowsTask GetTask(string taskName)
        {
            ISTServer server = m_servers[Environment.MachineName] as ISTServer;
            if (server != null)
            {
                ISTJob job = server.Jobs[taskName] as ISTJob;
                if (job != null) return new WindowsTaskWrap(job);
            }
            return null;
        }

        /// <summary>
        /// Selects the given task (if possible) in the list
        /// </summary>
        /// <param name="taskName">task to select</param>
        public void SelectTask(Quest.Toad.Analyst.IWindowsTask taskName)
        {
            ISTServer server = m_servers[Environment.MachineName] as ISTServer;
            if (server != null)
            {
                // Looks the task up by its Name on the local server, so a wrapper whose job is no
                // longer listed selects nothing.
                ISTJob job = server.Jobs[taskName.Name] as ISTJob;
                if (job != null)
                {
                    (TaskList as Quest.JobManagement.UI.Console.ServerJobs).SelectJob(Environment.MachineName, job.Name);
                }
            }
        }

        /// <summary>
        /// Selects the task defined by the file (if possible) in the list
        /// </summary>
        /// <param name="fileName">task file to select</param>
        public void SelectTask(string fileName)
        {
            ISTServer server = m_servers[Environment.MachineName] as ISTServer;
            if (server != null)
            {
                // Only the job's name is taken from the file; selection then goes by machine name
                // and job name.
                ISTJob job = server.GetTaskFromFile(fileName);

                if (job != null)
                {
                    (TaskList as Quest.JobManagement.UI.Console.ServerJobs).SelectJob(Environment.MachineName, job.Name);
                }
            }
        }

        protected override void createProgressForm(int progressMax, int countOfServers, bool IsBackgroundProgress)
        {
            m_ProgressForm = Quest.JobManagement.UI.Console.ProgressForm.Progress.CreateProgress(IsBackgroundProgress);
            // IsToad is set before InitializeStyles so the styles are built with it already on.
            m_ProgressForm.IsToad = true;
            m_ProgressForm.InitializeStyles(); //for the Change button in ProgressControl to become visible
            // The server count is used as the task count shown by the form.
            m_ProgressForm.CountOfTasks = countOfServers;
            m_ProgressForm.CancelClick += new EventHandler(m_ProgressForm_CancelClick);
            m_ProgressForm.InterruptClick += new EventHandler(m_ProgressForm_InterruptClick);
            m_ProgressForm.HandleDestroyed += new EventHandler(m_ProgressForm_HandleDestroyed);
            m_ProgressForm.MaxPosition = progressMax;
            // The action label is fixed to exporting for this console.
            m_actionLabel = "exporting";
        }
        protected override DialogResult MessageQuestion(IJobCol jobs)
        {
            // Expects at least one job, since both branches read jobs[0] for the title; a single
            // job is named in the question, several get a general question.
            if (jobs.Count == 1)
                return Quest.Toad.Plugin.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.ConfirmationButtons.NoYes,
                            string.Format("Delete Windows Task - [{0}]", jobs[0].Server.Name),
                            string.Format("Are you sure you want to delete task '{0}' from server [{1}] ?", jobs[0].Name, jobs[0].Server.Name));
            else
                return Quest.Toad.Plugin.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.ConfirmationButtons.NoYes,
                            string.Format("Delete Windows Task - [{0}]", jobs[0].Server.Name),
                            "Are you sure you want to delete selected tasks?");
        }
    }
}
