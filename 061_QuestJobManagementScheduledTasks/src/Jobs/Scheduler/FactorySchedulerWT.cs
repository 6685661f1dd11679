/*
 * Chooses scheduler objects for ISTSchedule schedules, extending FactoryScheduler. For non-series
 * schedules with Monthly or MonthlyRelative frequency it builds the WT scheduler variants. For
 * minute sub-day frequency it builds MinuteFreqSubDayWT, and every other case goes to the base
 * factory. The sub-day activity is created first and handed to the monthly scheduler it belongs
 * to. Both constructors store the schedule only after the base constructor has returned.
 */
using Quest.JobManagement;
using Quest.JobManagement.PL.Jobs.Scheduler;
using Quest.JobManagement.ScheduledTasks.PL.Jobs.Scheduler.Day;
using Quest.JobManagement.PL.Jobs.Scheduler.Day;

namespace Quest.JobManagement.ScheduledTasks.PL.Jobs.Scheduler {
                public class FactorySchedulerWT : FactoryScheduler {
                                /// <summary>
                                /// Typed copy passed to the WT monthly schedulers. It is still
                                /// unset while the base constructor runs.
                                /// </summary>
                                private ISTSchedule m_stSch ;

                                public FactorySchedulerWT(ISTSchedule stSch, bool IsSeries) : base(stSch, IsSeries) {
                                        m_stSch = stSch ;
                                }
                                public FactorySchedulerWT(ISTSchedule stSch, System.TimeSpan timeScale) : base(stSch, timeScale) {
                                        m_stSch = stSch ;
                                }
                                /// <summary>
                                /// Builds the sub-day activity first, so a minute frequency gives
                                /// MonthlySchedulerWT or MonthlyRelativeSchedulerWT a
                                /// MinuteFreqSubDayWT. Any other frequency type goes to the base
                                /// implementation.
                                /// </summary>
                                public override BaseSchedulerDer CreateNotSeries() {
                                        FreqSubDayBase d = CreateFreqSubDayBase();
                                        if (m_sch.FrequencyType == ScheduleFrequencyType.Monthly) {
                                                return new MonthlySchedulerWT(m_stSch, d);
                                        }
                                        if (m_sch.FrequencyType == ScheduleFrequencyType.MonthlyRelative) {
                                                return new MonthlyRelativeSchedulerWT(m_stSch, d);
                                        }
                                        return base.CreateNotSeries();
                                }
                                public override FreqSubDayBase CreateFreqSubDayBase() {
                                        FreqSubDayBase d;
                                        ScheduleFrequencySubDay freqSubDay = m_sch.FrequencySubDay;

                                        // Only the minute case is replaced. Other sub-day
                                        // frequencies use the base implementation. The base
                                        // constructor calls this before m_stSch is set: the
                                        // schedule is read from m_sch, which it sets first.
                                        if (freqSubDay == ScheduleFrequencySubDay.Minute) {
                                                // The explicit cast throws InvalidCastException if
                                                // the schedule held in m_sch does not implement
                                                // ISTSchedule.
                                                d = new MinuteFreqSubDayWT((ISTSchedule)m_sch);
                                                return d;
                                        }
                                        return base.CreateFreqSubDayBase();
                                }
                }
}
