/*
 * Lays out the repeated runs of one day at FrequencySubDayInterval minutes apart, between the
 * schedule's active start and end times. GetFirstRun and GetLastRun bound the slots, GetNumRun
 * counts them, and GetAppointments(date) turns them into appointments, which the range overload
 * then filters or merges. Every step calls the virtual GetDurationBetweenRun, and this is how
 * HourFreqSubDay reuses the whole class.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Day
{
    public class MinuteFreqSubDay : FreqSubDayBase
    {
        public MinuteFreqSubDay(ISchedule sch)
            : base(sch)
        {
        }           

        public override TimeSpanDer GetDurationBetweenRun()
        {
            return new TimeSpanDer(new TimeSpan(0, 0, m_sch.FrequencySubDayInterval, 0));
        }

        public override DateTime GetFirstRun(DateTime date)
        {
            DateTime firstRun = MiscUtils.CreateDate(date, m_sch.ActiveStartDateTime);
            DateTime lastRun = GetLastRun(date);
            DateTime retVal = firstRun; 

            // When the server's current time falls inside this date's run window, the first run
            // moves to the next slot after now. For example, first 08:00, last 08:45, interval 15
            // min and server time 08:30 give 08:45; if that next slot would pass the last run, the
            // day's first slot is kept.
            if (MiscUtils.IsBetween(firstRun, lastRun, m_sch.Job.Server.ServerDateTime))
            {
                int numRun = (m_sch.Job.Server.ServerDateTime - firstRun) / GetDurationBetweenRun();
                DateTime c1 = firstRun + numRun * GetDurationBetweenRun();
                DateTime c2 = c1 + GetDurationBetweenRun();
                if (c2 <= lastRun) 
                    retVal = c2 ; 
            }
            return retVal;
        }

        public override DateTime GetLastRun(DateTime date)
        {            
            DateTime startDate = MiscUtils.CreateDate(date, m_sch.ActiveStartDateTime); 
            DateTime endDate = MiscUtils.CreateDate(date, m_sch.ActiveEndDateTime);
            DateTime result = new DateTime() ; 

            // When the window is an exact multiple of the interval, the end time itself is not a
            // run: 08:00 to 09:00 every 15 min gives a last run of 08:45.
            if ((endDate - startDate) % GetDurationBetweenRun() == 0)
                result = endDate - GetDurationBetweenRun();
            else
            {
                int numRun = (endDate - startDate) / GetDurationBetweenRun();
                result = startDate + numRun * GetDurationBetweenRun();
            }
            return result; 
        }

        public virtual int GetNumRun(DateTime date)
        {
            TimeSpan tSpan = GetLastRun(date) - GetFirstRun(date); 
            // Counts slots including both ends: first 08:00, last 08:45 and interval 15 min give 1
            // + 3 = 4 runs.
            int numRun = 1 + tSpan / GetDurationBetweenRun();
            return numRun;
        }      

        public override AppList GetAppointments(DateTime date)
        {
            DateTime firstRun = GetFirstRun(date); 
            int numRun = GetNumRun(date); 
            DateTime dayEnd = MiscUtils.DayEnd(date);
            AppList retVal = new AppList();

            DateTime start = firstRun;
            for (int i = 0; i < numRun; i++)
            {
                TimeSpan duration = m_sch.Job.Duration;
                // Each run is clipped so it ends no later than the end of the day.
                duration = CheckDuration(start, dayEnd, duration); 
                IJMAppointment iJMApp = new JMAppointment(m_sch.Job.Name, start, duration, IsSeries);
                retVal.Add(iJMApp);
                start = start + GetDurationBetweenRun();
            }
            return retVal;
        }        

        public override AppList GetAppointments(DateTime start, DateTime end, bool isCombineDaylyFrequentAppointments)
        {
            CheckDates(start, end); 

            // A query that covers the whole day needs no filtering.
            if ((start == MiscUtils.DayStart(start)) && (end == MiscUtils.DayEnd(end)))
                return GetAppointments(start); 

            AppList result = new AppList(); 
            // Returns an empty list when the query window and the day's run window do not cross.
            if (!MiscUtils.IsExistCrossing(start, end, GetFirstRun(start), GetLastRun(start)))
                return result; 

            AppList freqSubDayApp = GetAppointments(start); 

            // With merging on, a day with more than one run collapses into a single one-day
            // appointment from DayStart, flagged as a series.
            if ((isCombineDaylyFrequentAppointments) && (freqSubDayApp.Count > 1))
            {
                IJMAppointment appIncl = new JMAppointment(m_sch.Job.Name, MiscUtils.DayStart(start), new TimeSpan(1, 0, 0, 0), true);
                result.Add(appIncl);
                return result; 
            }

            foreach (IJMAppointment app in freqSubDayApp)
            {
                // Keeps only runs that start inside the window and trims each one's duration at
                // end; this changes the appointments just built for the day.
                if ((MiscUtils.IsBetween(start, end, app.Start)) )
                {
                    app.Duration = CheckDuration(app.Start, end, app.Duration);
                    result.Add(app);
                }
            }
            return result; 
        }
              
    }
}
