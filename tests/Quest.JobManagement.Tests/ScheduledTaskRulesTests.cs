/*
 * Creates tasks directly through the DORMEVAN TaskScheduler and reads them back through the job
 * manager's STServer. It checks how trigger kinds become calendar appointments and which inputs
 * are refused. The per-test MSTASK_FOLDER setup and cleanup match the other Task Scheduler
 * classes. The options test points the static Common.ConfigFile at a file in the test folder and
 * restores it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.JobManagement;
using Quest.JobManagement.Factory;
using Quest.Windows.DORMEVAN;
using Xunit;

namespace Quest.JobManagement.Tests
{
    /// <summary>
    /// The rules under the scheduled tasks: how task triggers become the calendar's schedules, and
    /// the error paths of the server, the create dialog and task names.
    /// </summary>
    [Collection("Task Scheduler")]
    public class ScheduledTaskRulesTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "jm-rules-" + Guid.NewGuid().ToString("N"));

        public ScheduledTaskRulesTests()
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

        /// <summary>
        /// Every task runs the program true from the same fixed start at 06:00; only the trigger
        /// kind and its data vary. Save writes the task into the folder.
        /// </summary>
        private static void AddTask(string name, TriggerTypes type, object invokeInfo)
        {
            Task task = new Quest.Windows.DORMEVAN.TaskScheduler().AddTask(name);
            task.AppName = "true";
            Trigger trigger = task.CreateTrigger();
            trigger.BeginYear = 2030;
            trigger.BeginMonth = 1;
            trigger.BeginDay = 1;
            trigger.StartHour = 6;
            trigger.StartMinute = 0;
            trigger.TriggerType = type;
            trigger.InvokeInfo = invokeInfo;
            task.Save();
        }

        [Fact]
        public void MonthlyTriggersBecomeSchedulesOnTheirDays()
        {
            AddTask("third wednesday", TriggerTypes.MonthlyDow, new MonthlyDow((ushort)Weeks.Third, (ushort)DaysOfWeekFlags.Wednesday, 0xFFF));
            // 1u << 9 sets bit 9, day 10 when bit 0 is day 1, and the month flags limit it to
            // January and March.
            AddTask("tenth", TriggerTypes.MonthlyDate, new MonthlyDate(1u << 9, (ushort)(MonthsFlags.January | MonthsFlags.March)));
            ISTServer server = JMFactory.Factory.STServerCreate("localhost");
            server.TestConnection();
            server.FillFromServer();

            // Expands a job's only schedule into appointments over three months and returns their
            // start times in order.
            Func<string, DateTime[]> runs = name => server.Jobs.Cast<IJob>().Single(j => j.Name == name).Schedules.Cast<ISchedule>().Single()
                .GetAppointments(new DateTime(2030, 1, 1), new DateTime(2030, 4, 1), TimeSpan.FromMinutes(30), false, false)
                .Select(a => a.Start).OrderBy(d => d).ToArray();
            // The third Wednesdays in that range fall on the 16th, 20th and 20th, each at the
            // trigger's 06:00 start.
            Assert.Equal(new[] { new DateTime(2030, 1, 16, 6, 0, 0), new DateTime(2030, 2, 20, 6, 0, 0), new DateTime(2030, 3, 20, 6, 0, 0) }, runs("third wednesday"));
            Assert.Equal(new[] { new DateTime(2030, 1, 10, 6, 0, 0), new DateTime(2030, 3, 10, 6, 0, 0) }, runs("tenth"));
        }

        [Fact]
        public void RemoteComputersCancelledDialogsAndTakenNamesAreRefused()
        {
            // Only the local machine is accepted; another name fails at TestConnection with
            // IOException.
            ISTServer remote = JMFactory.Factory.STServerCreate("fileserver07");
            Assert.Throws<IOException>(() => remote.TestConnection());

            ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
            server.TestConnection();
            // Cancelling the create dialog returns false and leaves no task in the folder.
            DialogDriver.OnNextDialog(form => form.CancelButton.PerformClick());
            Assert.False(server.CallCreateJobForm("jm cancelled", "true", "", m_folder, new DateTime(2030, 1, 1, 6, 0, 0)));
            server.FillFromServer();
            Assert.Empty(server.Jobs.Cast<IJob>());

            AddTask("jm taken", TriggerTypes.Daily, new Quest.Windows.DORMEVAN.Daily(1));
            // A name already taken in the folder is refused with IOException rather than
            // overwritten.
            Assert.Throws<IOException>(() => server.CreateTask("jm taken", new DateTime(2030, 1, 1, 6, 0, 0), "true", "", m_folder));
        }

        [Fact]
        public void AComputerSavedWithoutALaterAttributeIsLoadedWithTheOnesAfterIt()
        {
            string configFile = Common.ConfigFile;
            Common.ConfigFile = Path.Combine(m_folder, "JMOptions.xml");
            try
            {
                // The first entry was saved before the current-credentials flag existed.
                File.WriteAllText(Common.ConfigFile, "<Options><Servers>" +
                    "<TSServer Name=\"fileserver07\" IsSavePwd=\"False\" Login=\"\" Domain=\"\" Password=\"\" />" +
                    "<TSServer Name=\"fileserver08\" IsSavePwd=\"False\" Login=\"\" Domain=\"\" Password=\"\" UseCurrentCrd=\"True\" />" +
                    "</Servers></Options>");
                // Load must not stop at the entry without UseCurrentCrd: the entry after it is
                // still loaded, with its flag read as true.
                ISTServerCol servers = JMFactory.Factory.STServerColCreate();
                servers.Load();

                Assert.NotNull(servers["fileserver07"]);
                Assert.True(servers["fileserver08"].UseCurrentCrd);
            }
            finally
            {
                // Restored even when an assert fails.
                Common.ConfigFile = configFile;
            }
        }
    }
}
