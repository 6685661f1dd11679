using Quest.JobManagement;
using Quest.JobManagement.PL;
using Quest.JobManagement.PL.Jobs.Scheduler;
using Quest.JobManagement.PL.Jobs.Scheduler.Day;
using Quest.JobManagement.PL.Jobs.Scheduler.MonthlyRelativeHelper;
using Quest.Windows.DORMEVAN;

namespace Quest.JobManagement.ScheduledTasks.PL.Jobs.Scheduler {
                /// <summary>
                /// Monthly schedule on a day of a week of the month (the third Wednesday), within a
                /// chosen set of months: FrequencyRecurrenceFactor holds the task's month flags.
                /// </summary>
                public class MonthlyRelativeSchedulerWT : MonthlyRelativeScheduler {
                                public MonthlyRelativeSchedulerWT(ISchedule sch, FreqSubDayBase dayActivity) : base(sch, dayActivity) {
                                }

                                protected override bool CheckFrequency(System.DateTime date) {
                                        MonthsFlags mon = SchedulerUtils.Convert(date);
                                        return BitUtils.CheckFlag(m_sch.FrequencyRecurrenceFactor, (int)mon) && date.Day == GetDayOfMonth(date);
                                }
                }
}
