/*
 * Checks how JMFactory's SQL Agent server reads jobs and schedules from a FakeMsdb and turns each
 * schedule into calendar appointments. It also checks how the server writes the script that
 * creates a job. Load runs the connection test, the edition check, the server time refresh and
 * FillFromServer in that order. Runs then picks a job's only schedule and returns its appointment
 * starts in time order. The schedule tests state the expected runs for a fixed window; the script
 * tests split the generated text into batches or calls and check each procedure's arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Quest.JobManagement;
using Quest.JobManagement.Factory;
using Xunit;

namespace Quest.JobManagement.Tests
{
    /// <summary>
    /// SQL Server Agent jobs as the console loads them: JMFactory's server over the msdb
    /// connection, FillFromServer, then each schedule's appointments for the calendar.
    /// </summary>
    public class SqlAgentJobTests
    {
        /// <summary>
        /// The calendar scale that Runs passes to GetAppointments; the tests about grouping pass
        /// their own scale instead.
        /// </summary>
        private static readonly TimeSpan Scale = TimeSpan.FromMinutes(30);

        private static IServer Load(FakeMsdb msdb)
        {
            IServer server = JMFactory.Factory.ServerCreate(msdb);
            server.TestConnection();
            // The server must report a non-Express edition before FillFromServer reads the jobs.
            Assert.False(server.IsExpress);
            server.RefreshServerDateTime();
            server.FillFromServer();
            return server;
        }

        private static List<DateTime> Runs(IServer server, string job, DateTime from, DateTime to)
        {
            // Single throws on a missing or repeated job name, and on a job with other than one
            // schedule, so each job added in these tests carries exactly one schedule.
            ISchedule schedule = server.Jobs.Cast<IJob>().Single(j => j.Name == job).Schedules.Cast<ISchedule>().Single();
            // Sorted by start, so the assertions do not depend on the order in which
            // GetAppointments returns the runs.
            return schedule.GetAppointments(from, to, Scale, false, false).Select(a => a.Start).OrderBy(d => d).ToList();
        }

        [Fact]
        public void NextRunTimesOfDailyWeeklyMonthlyAndMonthlyRelativeSchedules()
        {
            FakeMsdb msdb = new FakeMsdb();
            // 1 Jan 2030 is a Tuesday.
            msdb.AddSchedule(msdb.AddJob("daily"), "every 2 days", 4, 2, 1, 0, 0, 0, 20300101, 93000);
            msdb.AddSchedule(msdb.AddJob("weekly"), "Mon+Fri every 2 weeks", 8, 2 | 32, 1, 0, 0, 2, 20300101, 80000);
            msdb.AddSchedule(msdb.AddJob("monthly"), "day 15", 16, 15, 1, 0, 0, 1, 20300101, 100000);
            msdb.AddSchedule(msdb.AddJob("relative"), "second Tuesday", 32, 3, 1, 0, 2, 1, 20300101, 110000);
            IServer server = Load(msdb);

            // Every two days from the starting Tuesday at 09:30 gives the 1st, 3rd, 5th and 7th;
            // the window ends at midnight of the 8th.
            Assert.Equal(new[] { new DateTime(2030, 1, 1, 9, 30, 0), new DateTime(2030, 1, 3, 9, 30, 0), new DateTime(2030, 1, 5, 9, 30, 0), new DateTime(2030, 1, 7, 9, 30, 0) },
                Runs(server, "daily", new DateTime(2030, 1, 1), new DateTime(2030, 1, 8)));
            // The start falls on a Tuesday, so its week gives only the Friday; the two-week
            // interval skips the next week, and the third week gives Monday the 14th and Friday
            // the 18th.
            Assert.Equal(new[] { new DateTime(2030, 1, 4, 8, 0, 0), new DateTime(2030, 1, 14, 8, 0, 0), new DateTime(2030, 1, 18, 8, 0, 0) },
                Runs(server, "weekly", new DateTime(2030, 1, 1), new DateTime(2030, 1, 20)));
            Assert.Equal(new[] { new DateTime(2030, 1, 15, 10, 0, 0), new DateTime(2030, 2, 15, 10, 0, 0), new DateTime(2030, 3, 15, 10, 0, 0) },
                Runs(server, "monthly", new DateTime(2030, 1, 1), new DateTime(2030, 3, 31)));
            // With the 1st a Tuesday, the second Tuesday is the 8th; in February and March it
            // falls on the 12th.
            Assert.Equal(new[] { new DateTime(2030, 1, 8, 11, 0, 0), new DateTime(2030, 2, 12, 11, 0, 0), new DateTime(2030, 3, 12, 11, 0, 0) },
                Runs(server, "relative", new DateTime(2030, 1, 1), new DateTime(2030, 3, 31)));
        }

        [Fact]
        public void MonthlyScheduleStartedYearsBeforeTheViewKeepsItsMonths()
        {
            FakeMsdb msdb = new FakeMsdb();
            // Day 15 every 5 months from January 2028: ... September 2029, February, July and December 2030.
            msdb.AddSchedule(msdb.AddJob("every 5 months"), "day 15", 16, 15, 1, 0, 0, 5, 20280101, 100000);
            IServer server = Load(msdb);

            // Counting five-month steps from the schedule's start gives February, July and
            // December of the shown year; counting from the view's first month would give January,
            // June and November instead.
            Assert.Equal(new[] { new DateTime(2030, 2, 15, 10, 0, 0), new DateTime(2030, 7, 15, 10, 0, 0), new DateTime(2030, 12, 15, 10, 0, 0) },
                Runs(server, "every 5 months", new DateTime(2030, 1, 1), new DateTime(2030, 12, 31)));
        }

        [Fact]
        public void FrequentRunsAreShownAtATimeScaleWithoutAGroupingOfItsOwn()
        {
            FakeMsdb msdb = new FakeMsdb();
            // Every 10 minutes from 09:00 to 09:55; the calendar shows 20-minute slots.
            msdb.AddSchedule(msdb.AddJob("frequent"), "every 10 minutes", 4, 1, 4, 10, 0, 0, 20300101, 90000, 99991231, 95500);
            IServer server = Load(msdb);
            ISchedule schedule = server.Jobs.Cast<IJob>().Single(j => j.Name == "frequent").Schedules.Cast<ISchedule>().Single();

            // The 20-minute scale is coarser than the 10-minute interval, yet the runs are
            // expected one by one.
            List<DateTime> runs = schedule.GetAppointments(new DateTime(2030, 1, 1), new DateTime(2030, 1, 1, 23, 59, 59), TimeSpan.FromMinutes(20), false, false)
                .Select(a => a.Start).OrderBy(d => d).ToList();

            // Six runs, from 09:00 to 09:50; 10:00 lies past the 09:55 end time.
            Assert.Equal(Enumerable.Range(0, 6).Select(i => new DateTime(2030, 1, 1, 9, 0, 0).AddMinutes(10 * i)), runs);
        }

        [Fact]
        public void RunsAtADayScaleAreGroupedOnePerDay()
        {
            FakeMsdb msdb = new FakeMsdb();
            // Every four hours from 08:00 until 17:00 gives 08:00, 12:00 and 16:00 on each day.
            msdb.AddSchedule(msdb.AddJob("hourly"), "every 4 hours", 4, 1, 8, 4, 0, 0, 20300101, 80000, 99991231, 170000);
            IServer server = Load(msdb);
            ISchedule schedule = server.Jobs.Cast<IJob>().Single().Schedules.Cast<ISchedule>().Single();

            // Run on a worker task, so a grouping that never ends fails the test after the wait
            // instead of blocking the test run.
            Task<IList<IJMAppointment>> runs = Task.Run(() => schedule.GetAppointments(new DateTime(2030, 1, 1), new DateTime(2030, 1, 3), TimeSpan.FromDays(1), false, false));

            Assert.True(runs.Wait(TimeSpan.FromSeconds(10)), "grouping the runs by day did not end");
            // At a one-day scale the three runs of each day collapse into one appointment starting
            // at that day's first run; the window covers two days.
            Assert.Equal(new[] { new DateTime(2030, 1, 1, 8, 0, 0), new DateTime(2030, 1, 2, 8, 0, 0) }, runs.Result.Select(a => a.Start).OrderBy(d => d));
        }

        [Fact]
        public void JobScriptIsGeneratedWithTheScheduleUnderAFreeName()
        {
            FakeMsdb msdb = new FakeMsdb();
            // A job with this name already exists, so the script's job is expected under the free
            // name with " 1" appended.
            msdb.AddJob("Nightly backup");
            IServer server = Load(msdb);
            IScheduleProperties schedule = server.CallCreateSheduleForm();
            schedule.FrequencyType = ScheduleFrequencyType.Weekly;
            // Monday and Friday as bit flags: 2 | 32 = 34, the @freq_interval asserted below.
            schedule.FrequencyInterval = 2 | 32;
            schedule.FrequencyRecurrenceFactor = 1;
            schedule.FrequencySubDay = ScheduleFrequencySubDay.Once;
            schedule.ActiveStartDate = new DateTime(2030, 1, 1);
            schedule.ActiveStartTimeOfDay = new DateTime(2030, 1, 1, 22, 15, 0);

            string script = server.GetJobScript(schedule, "BACKUP DATABASE [sales] TO DISK = N'/var/backups/sales.bak'", "Nightly backup", "made by the test");

            // With separators on, the script is four batches divided by GO lines with CRLF around
            // them.
            string[] batches = script.Split(new[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(4, batches.Length);
            Assert.StartsWith("msdb.dbo.sp_add_job \r\n@job_name = N'Nightly backup 1', \r\n@description = N'made by the test'", batches[0]);
            Assert.Contains("sp_add_jobstep \r\n@job_name = N'Nightly backup 1', \r\n@step_name = N'Step 1'", batches[1]);
            // The command's single quotes appear doubled inside the N'' literal.
            Assert.Contains("@command = N'BACKUP DATABASE [sales] TO DISK = N''/var/backups/sales.bak'''", batches[1]);
            Assert.StartsWith("msdb.dbo.sp_add_jobschedule \r\n@job_name = N'Nightly backup 1'", batches[2]);
            // The start date is written as yyyymmdd and the time of day as hhmmss, so 22:15
            // becomes 221500.
            foreach (string part in new[] { "@freq_type = 8", "@freq_interval = 34", "@freq_recurrence_factor = 1", "@active_start_date = 20300101", "@active_start_time = 221500" })
                Assert.Contains(part, batches[2]);
            Assert.StartsWith("msdb.dbo.sp_add_jobserver \r\n@job_name = N'Nightly backup 1'", batches[3]);
        }

        [Fact]
        public void JobScriptWithoutBatchSeparatorsCallsEveryProcedureWithExec()
        {
            FakeMsdb msdb = new FakeMsdb();
            IServer server = Load(msdb);
            IScheduleProperties schedule = server.CallCreateSheduleForm();
            schedule.FrequencyType = ScheduleFrequencyType.OneTime;
            schedule.ActiveStartDate = new DateTime(2030, 1, 1);
            schedule.ActiveStartTimeOfDay = new DateTime(2030, 1, 1, 22, 15, 0);

            // The last argument turns the GO separators off.
            string script = server.GetJobScript(schedule, "DBCC CHECKDB", "Check", "made by the test", false);

            Assert.DoesNotContain("\r\nGO", script);
            // Without separators, the calls are divided by blank lines.
            string[] calls = script.Split(new[] { "\r\n\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Each call's first line, up to its CR, names the procedure; the EXEC msdb.dbo. prefix
            // is removed for the comparison, which must leave the four names in order, each with
            // its trailing space.
            Assert.Equal(new[] { "sp_add_job ", "sp_add_jobstep ", "sp_add_jobschedule ", "sp_add_jobserver " },
                calls.Select(c => c.Substring(0, c.IndexOf('\r')).Replace("EXEC msdb.dbo.", "")));
        }
    }
}
