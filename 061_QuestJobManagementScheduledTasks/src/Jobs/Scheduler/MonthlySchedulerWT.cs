/*
 * Monthly scheduler for ISTSchedule schedules that replaces the date test of MonthlyScheduler. It
 * bases the test on a month bit mask and a day of the month.
 */
using System;
using Quest.Windows.DORMEVAN;
using System.Text;
using Quest.JobManagement;
using Quest.JobManagement.PL;
using Quest.JobManagement.PL.Jobs.Scheduler.Day;
using Quest.JobManagement.PL.Jobs.Scheduler;

namespace Quest.JobManagement.ScheduledTasks.PL.Jobs.Scheduler {
                public class MonthlySchedulerWT : MonthlyScheduler {
                                ISTSchedule		m_stSch;
                                public MonthlySchedulerWT(ISTSchedule stSch, FreqSubDayBase dayActivity) 
																: base(stSch, dayActivity) {
																m_stSch = stSch;
                                }

                                /// <summary>
                                /// A date matches when its month's flag is set in
                                /// FrequencyRecurrenceFactor and its day equals FrequencyInterval.
                                /// For example, with interval 15, the 15th of a flagged month
                                /// matches, while the 14th, or the 15th of an unflagged month, does
                                /// not. The day is checked only after the month passes. With
                                /// interval 31, a 30-day month such as April never matches.
                                /// </summary>
                                protected override bool CheckFrequency(System.DateTime date) {
                                        bool bRet;
                                        bRet = false;
                                        MonthsFlags mon;
                                        mon = SchedulerUtils.Convert(date);
                                        bRet = BitUtils.CheckFlag(m_sch.FrequencyRecurrenceFactor, (int)mon);
                                        if (bRet) {
                                                bRet = m_sch.FrequencyInterval == date.Day;
                                        }
                                        return bRet;
                                }

                }
}
