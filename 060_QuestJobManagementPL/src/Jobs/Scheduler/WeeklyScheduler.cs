/*
 * Decides whether a date is a weekly run day, with FrequencyInterval as a mask of weekday flags
 * and FrequencyRecurrenceFactor as the week step. The first run week bounds IsValidDay and is the
 * origin for counting weeks in CheckFrequency.
 */
using System;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.JobManagement.PL.Jobs.Scheduler.Day;
namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    internal class WeeklyScheduler : BaseSchedulerDer
    {
        public WeeklyScheduler(ISchedule sch, FreqSubDayBase dayActivity)
            : base(sch, dayActivity)
        {
        }

        protected SQLDMO_WEEKDAY_TYPE GetLastRunDayWeek()
        {
            SQLDMO_WEEKDAY_TYPE retVal = SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Saturday;
            int val = (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Saturday;
            // Halves the value from the Saturday flag down to Sunday, so the first set flag is the
            // latest weekday; with no flag set, Saturday is returned.
            for (; val >= (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Sunday; val >>= 1)
            {
                if (BitUtils.CheckFlag(m_sch.FrequencyInterval, val))
                {
                    retVal = (SQLDMO_WEEKDAY_TYPE)val;
                    break;
                }
            }
            return retVal;
        }

        protected DateTime GetFirstRunWeek()
        {
            DateTime retVal = MiscUtils.WeekStart(m_sch.ActiveStartDateTime);
            // If the start falls after the last flagged weekday, its week has no run left, so
            // counting starts next week.
            if (((int)(SchedulerUtils.Convert(m_sch.ActiveStartDateTime.DayOfWeek))) > ((int)GetLastRunDayWeek()))
            {
                retVal = retVal.AddDays(7);
            }
            return retVal;
        }

        protected bool IsExistAppoinmentAtDayOfWeek(DateTime date)
        {
            SQLDMO_WEEKDAY_TYPE dayOfWeek = SchedulerUtils.Convert(date.DayOfWeek);
            return BitUtils.CheckFlag(m_sch.FrequencyInterval, (int)dayOfWeek);
        }

        protected override bool CheckFrequency(DateTime date)
        {
            bool retVal = false;
            DateTime firstRunWeek = GetFirstRunWeek();
            DateTime currWeek = MiscUtils.WeekStart(date);
            // Whole weeks between week starts; with a factor of 2, weeks 0, 2 and 4 pass before
            // the weekday is checked.
            int numWeek = (int)(currWeek - firstRunWeek).TotalDays / 7;
            retVal = (numWeek % m_sch.FrequencyRecurrenceFactor) == 0;
            if (retVal)
            {
                retVal = IsExistAppoinmentAtDayOfWeek(date);
            }
            return retVal;
        }

        protected override bool IsValidDay(DateTime date)
        {
            bool retVal = base.IsValidDay(date);
            if (retVal)
            {
                retVal = date >= GetFirstRunWeek();
            }
            return retVal;
        }
    }
}
