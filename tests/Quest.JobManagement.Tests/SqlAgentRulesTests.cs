/*
 * Checks the schedule rules through the same factory: the Description text for each msdb frequency
 * type, how a repeat within a day stops at the day's end time, that a schedule whose active range
 * has ended is not loaded, and which parameters a schedule's Script holds for its frequency type,
 * including a round trip through its XML. Load here skips the clock refresh and Express check of
 * the job tests, and Schedule yields null for a job left with no loaded schedule.
 */
using System;
using System.Linq;
using Quest.JobManagement;
using Quest.JobManagement.Factory;
using Xunit;

namespace Quest.JobManagement.Tests
{
    /// <summary>
    /// The rules under the SQL Agent jobs: schedule descriptions, repeats within a day, schedules
    /// that have ended, and which fields a schedule script carries.
    /// </summary>
    public class SqlAgentRulesTests
    {
        private static IServer Load(FakeMsdb msdb)
        {
            IServer server = JMFactory.Factory.ServerCreate(msdb);
            server.TestConnection();
            server.FillFromServer();
            return server;
        }

        private static ISchedule Schedule(IServer server, string job)
        {
            return server.Jobs.Cast<IJob>().Single(j => j.Name == job).Schedules.Cast<ISchedule>().SingleOrDefault();
        }

        [Fact]
        public void DescriptionsTellEachKindOfSchedule()
        {
            FakeMsdb msdb = new FakeMsdb();
            msdb.AddSchedule(msdb.AddJob("daily"), "d", 4, 1, 1, 0, 0, 0, 20300101, 93000);
            msdb.AddSchedule(msdb.AddJob("weekly"), "w", 8, 2 | 32, 1, 0, 0, 2, 20300101, 80000);
            msdb.AddSchedule(msdb.AddJob("monthly"), "m", 16, 15, 1, 0, 0, 1, 20300101, 100000);
            msdb.AddSchedule(msdb.AddJob("relative"), "r", 32, 3, 1, 0, 2, 1, 20300101, 110000);
            IServer server = Load(msdb);
            // Each prefix stops before the time of day, whose format the tests leave open.
            Assert.StartsWith("Occurs every 1 day(s), at ", Schedule(server, "daily").Description);
            Assert.StartsWith("Occurs every 2 week(s) on Monday, Friday, at ", Schedule(server, "weekly").Description);
            Assert.StartsWith("Occurs every 1 month(s) on day 15 of that month, at ", Schedule(server, "monthly").Description);
            Assert.StartsWith("Occurs every 1 month(s) on the second Tuesday of that month, at ", Schedule(server, "relative").Description);
        }

        [Fact]
        public void RepeatsStayInsideTheDayWindowAndEndedSchedulesAreLeftOut()
        {
            FakeMsdb msdb = new FakeMsdb();
            // Subday type 8 repeats every 4 hours from 08:00 until the 17:00 end time.
            msdb.AddSchedule(msdb.AddJob("hourly"), "every 4 hours", 4, 1, 8, 4, 0, 0, 20300101, 80000, 99991231, 170000);
            // Active from 2019-01-01 to 2019-12-31 23:59:59, so the load leaves this schedule out
            // and the job has none.
            msdb.AddSchedule(msdb.AddJob("old"), "ended", 4, 1, 1, 0, 0, 0, 20190101, 80000, 20191231, 235959);
            IServer server = Load(msdb);

            Assert.Null(Schedule(server, "old"));
            // 08:00, 12:00 and 16:00; 20:00 would pass the 17:00 end, so the day holds three runs.
            Assert.Equal(new[] { 8, 12, 16 }, Schedule(server, "hourly")
                .GetAppointments(new DateTime(2030, 1, 2), new DateTime(2030, 1, 3), TimeSpan.FromMinutes(30), false, false)
                .Select(a => a.Start.Hour).OrderBy(h => h));
        }

        [Fact]
        public void ScheduleScriptCarriesOnlyTheFieldsOfItsKind()
        {
            // A schedule made directly by the factory, with no server behind it.
            IScheduleProperties schedule = JMFactory.Factory.CreateSchedule("at start");
            schedule.FrequencyType = ScheduleFrequencyType.Autostart;
            // Autostart (freq_type 64) runs when the agent starts, so its script carries no start
            // date.
            Assert.Contains("@freq_type = 64", schedule.Script);
            Assert.DoesNotContain("@active_start_date", schedule.Script);

            schedule.FrequencyType = ScheduleFrequencyType.OneTime;
            Assert.Contains("@active_start_date", schedule.Script);
            // A one-time schedule carries its start date but no frequency interval.
            Assert.DoesNotContain("@freq_interval", schedule.Script);

            // SchedulerXml is reached through the concrete ScheduleProperties type; EditSchedule
            // rebuilds properties from that XML, which must keep the one-time frequency type.
            IScheduleProperties reopened = JMFactory.Factory.EditSchedule(((Quest.DBAdmin.MsSql.SqlNsJM.Helper.ScheduleProperties)schedule).SchedulerXml());
            Assert.Equal(ScheduleFrequencyType.OneTime, reopened.FrequencyType);
            Assert.StartsWith("Occurs on ", reopened.Description);
        }
    }
}
