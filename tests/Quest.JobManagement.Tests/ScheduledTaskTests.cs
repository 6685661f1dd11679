/*
 * Walks one scheduled task through its whole life on the local machine. The task is created
 * through the dialog, found in the crontab, read back as a daily schedule, run, renamed, renamed
 * to an empty name and deleted. Connect returns a server that has tested its connection and loaded
 * the jobs. After each change the test reloads with FillFromServer before looking the job up
 * again. Setup and cleanup of MSTASK_FOLDER match the other Task Scheduler classes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Quest.JobManagement;
using Quest.JobManagement.Factory;
using Xunit;

namespace Quest.JobManagement.Tests
{
    /// <summary>
    /// Windows scheduled tasks as the console handles them: JMFactory's STServer for the local
    /// computer over Quest.Windows.DORMEVAN and the Task Scheduler stand-in (tasks in a folder the
    /// test makes, started by cron).
    /// </summary>
    [Collection("Task Scheduler")]
    public class ScheduledTaskTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "jm-tasks-" + Guid.NewGuid().ToString("N"));

        public ScheduledTaskTests()
        {
            Directory.CreateDirectory(m_folder);
            Environment.SetEnvironmentVariable("MSTASK_FOLDER", m_folder);
        }

        public void Dispose()
        {
            foreach (string job in Directory.GetFiles(m_folder, "*.job"))
                File.Delete(job);
            MSTask.CTaskScheduler.SyncCron(m_folder);
            Directory.Delete(m_folder, true);
        }

        private static ISTServer Connect()
        {
            ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
            server.TestConnection();
            server.FillFromServer();
            return server;
        }

        /// <summary>
        /// Returns null rather than throwing when no job has the name, which the rename check
        /// relies on.
        /// </summary>
        private static IJob Job(IServer server, string name)
        {
            return server.Jobs.Cast<IJob>().SingleOrDefault(j => j.Name == name);
        }

        /// <summary>
        /// Lists the current user's crontab; an empty crontab gives empty text.
        /// </summary>
        private string Crontab()
        {
            Process p = Process.Start(new ProcessStartInfo("crontab", "-l") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }

        [Fact]
        public void TaskIsCreatedListedRunRenamedAndDeleted()
        {
            ISTServer server = Connect();
            string workDir = Path.Combine(m_folder, "work");
            Directory.CreateDirectory(workDir);

            // The dialog is accepted unchanged, so the task gets the daily trigger at the given
            // start.
            DialogDriver.OnNextDialog(form => form.AcceptButton.PerformClick());
            Assert.True(server.CallCreateJobForm("jm backup", "echo", "ran > out.txt", workDir, new DateTime(2030, 1, 1, 9, 30, 0)));
            // Saving a task adds a cron line that runs the scheduler assembly under mono for this
            // folder.
            Assert.Contains("mono '" + typeof(MSTask.CTaskScheduler).Assembly.Location + "' '" + m_folder + "'", Crontab());

            server.FillFromServer();
            IJob job = Job(server, "jm backup");
            ISchedule schedule = job.Schedules.Cast<ISchedule>().Single();
            Assert.Equal(ScheduleFrequencyType.Daily, schedule.FrequencyType);
            Assert.Equal(new DateTime(2030, 1, 1, 9, 30, 0), schedule.ActiveStartDateTime);

            job.StartJobOnServer();
            // The run does not wait for the program, so the test polls up to about five seconds
            // for the task's .exit file before reading the output in workDir.
            for (int i = 0; i < 50 && !File.Exists(Path.Combine(m_folder, "jm backup.exit")); i++)
                Thread.Sleep(100);
            Assert.Equal("ran", File.ReadAllText(Path.Combine(workDir, "out.txt")).Trim());
            server.FillFromServer();
            job = Job(server, "jm backup");
            // Only after a reload does the job show the run's result and a set last run date.
            Assert.Equal(LastResult.Succeeded, job.LastResult);
            Assert.NotEqual(DateTime.MinValue, job.LastRunDate);

            job.RenameJob("jm nightly");
            server.FillFromServer();
            Assert.Null(Job(server, "jm backup"));
            IJob renamed = Job(server, "jm nightly");
            Assert.Equal(ScheduleFrequencyType.Daily, renamed.Schedules.Cast<ISchedule>().Single().FrequencyType);

            // a name cleared in Rename Job: the task is kept as ".job" and deleted by that name
            renamed.RenameJob("");
            server.FillFromServer();
            // The task renamed to an empty name is still found by that name and deleted through
            // it.
            server.DeleteJobFromServer(Job(server, ""));
            server.FillFromServer();
            Assert.Empty(server.Jobs.Cast<IJob>());
            // With the last task gone, no .job file is left and the crontab no longer mentions the
            // folder.
            Assert.Empty(Directory.GetFiles(m_folder, "*.job"));
            Assert.DoesNotContain(m_folder, Crontab());
        }
    }
}
