/*
 * Base for schedulers. By default GetAppointments returns an empty list and GetSerieAppointments
 * returns null.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    public class BaseScheduler
    {
        public virtual AppList GetAppointments(DateTime startDate, DateTime endDate, bool isUniteAppointments, bool showAllDayAppointments)
        {
            return new AppList();
        }
        public virtual IJMAppointment GetSerieAppointments(DateTime startDate, DateTime endDate)
        {
            return null;
        }
    }
}
