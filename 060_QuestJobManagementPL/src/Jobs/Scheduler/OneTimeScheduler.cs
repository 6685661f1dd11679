/*
 * Produces the single appointment of a one-time schedule at ActiveStartDateTime, with the job's
 * duration clipped at endDate; the two flag arguments of GetAppointments have no effect.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    class OneTimeScheduler : BaseSchedulerDer
    {
        public OneTimeScheduler(ISchedule sch) : base(sch, new Jobs.Scheduler.Day.FreqSubDayBase(sch))
        {

        }             
        
        public override AppList GetAppointments(System.DateTime startDate, System.DateTime endDate, bool isUniteAppointments, bool showAllDayAppointments)
        {
            AppList retVal = new AppList();

            if (IsExistAppointments(startDate, endDate))
            {
                TimeSpan duration = m_Day.CheckDuration(m_sch.ActiveStartDateTime, endDate, m_sch.Job.Duration); 
                IJMAppointment iJMApp = new JMAppointment(m_sch.Job.Name, m_sch.ActiveStartDateTime, duration);
                retVal.Add(iJMApp);
            }            
            return retVal;
        }    
      
        public bool IsExistAppointments(DateTime startDate, DateTime endDate)
        {
            // The run must lie at or after the server's current time, and it is matched against
            // whole days, from the start of startDate's day to the end of endDate's day.
            if ((m_sch.ActiveStartDateTime >= m_sch.Job.Server.ServerDateTime)  && (MiscUtils.IsBetween(MiscUtils.DayStart(startDate), MiscUtils.DayEnd(endDate), m_sch.ActiveStartDateTime)))
                    return true;
            return false;
        }
    }
}
