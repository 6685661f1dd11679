/*
 * Yields a single run per day at the schedule's active start time, with the job's duration clipped
 * to the day end for a whole day or to the query end for a range.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Day
{
    class OnceFreqSubDay : FreqSubDayBase
    {
        public OnceFreqSubDay(ISchedule sch)
            : base(sch)
        {
        }       

        public override AppList GetAppointments(DateTime date)
        {
            AppList retVal = new AppList();

            DateTime start = MiscUtils.CreateDate(date, m_sch.ActiveStartDateTime);
            DateTime dayEnd = MiscUtils.DayEnd(date);
            TimeSpan duration = CheckDuration(start, dayEnd, m_sch.Job.Duration);
            // The three-argument constructor leaves IsSeries false.
            IJMAppointment iJMApp = new JMAppointment(m_sch.Job.Name, start, duration);
            retVal.Add(iJMApp); 
            return retVal;
        }        

        public override AppList GetAppointments(DateTime start, DateTime end, bool isCombineDaylyFrequentAppointments)
        {
            CheckDates(start, end); 
            DateTime onceStart = MiscUtils.CreateDate(start, m_sch.ActiveStartDateTime); 
            AppList retVal = new AppList();
            // The run is returned only when its time falls inside the queried window; otherwise
            // the list stays empty.
            if (MiscUtils.IsBetween(start, end, onceStart))
            {
                TimeSpan duration = CheckDuration(onceStart, end, m_sch.Job.Duration);
                IJMAppointment iJMApp = new JMAppointment(m_sch.Job.Name, onceStart, duration);
                retVal.Add(iJMApp); 
            }
            return retVal;
        }      
    }
}
