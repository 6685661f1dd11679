/*
 * Minute-interval sub-day activity for ISTSchedule schedules. It passes the schedule to
 * MinuteFreqSubDay and keeps its own typed reference.
 */
using Quest.JobManagement.PL.Jobs.Scheduler.Day;
using Quest.JobManagement;

namespace Quest.JobManagement.ScheduledTasks.PL.Jobs.Scheduler.Day {
                public class MinuteFreqSubDayWT : MinuteFreqSubDay {
                                private ISTSchedule	m_stSch;
                                public MinuteFreqSubDayWT(ISTSchedule stSch)
                                                : base(stSch) {
                                        m_stSch = stSch;
                                }
                }
}
