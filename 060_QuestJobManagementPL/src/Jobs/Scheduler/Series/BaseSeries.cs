/*
 * Wraps another scheduler and merges its appointments into fewer, longer ones. GetAppointments
 * fetches the wrapped list, sorts it by start, and then merges either per calendar day or per slot
 * of the time scale. Subclasses change only GetStart, GetEnd and GetTimeScale to set the slot
 * size. Each merged appointment runs from the first start to the last start inside its group.
 */
using System;
using System.Collections.Generic;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Series
{
    public class BaseSeries : BaseScheduler
    {
        protected BaseScheduler m_sch; 

        public BaseSeries(BaseScheduler sch)
        {
            m_sch = sch; 
        }

        protected virtual DateTime GetStart(DateTime date)
        {
            return MiscUtils.DayStart(date); 
        }

        protected virtual DateTime GetEnd(DateTime date)
        {
            return MiscUtils.DayEnd(date); 
        }

        protected virtual TimeSpan GetTimeScale()
        {
            return new TimeSpan(1, 0, 0, 0); 
        }

        public override AppList GetAppointments(DateTime startDate, DateTime endDate, bool isUniteAppointments, bool showAllDayAppointments)
        {
            AppList appList = m_sch.GetAppointments(startDate, endDate, isUniteAppointments, showAllDayAppointments);

            // With fewer than two appointments there is nothing to merge, so the wrapped list is
            // returned as is, unsorted.
            if (appList.Count < 2)
                return appList;

            // Sorting puts the first and last index of each group at its earliest and latest run.
            appList.Sort(new DateComparer()); 
            AppList retVal = new AppList();


            if (isUniteAppointments)
            {
                IList<DateTime> days = MiscUtils.GetDaysBetweenDates(startDate, endDate);
                foreach (DateTime tdate in days)
                {
                    DateTime dend = MiscUtils.DayEnd(tdate); 
                    int firstElem = appList.FindFirst(0, tdate, dend);
                    int lastElem = appList.FindLast(tdate, dend);

                    // A day without any appointment adds nothing.
                    if ((firstElem != -1) && (lastElem != -1))
                    {
                        IJMAppointment firstApp = appList[firstElem];
                        IJMAppointment lastApp = appList[lastElem];

                        // Duration is the last start minus the first start, not the job's
                        // duration, so a day with one run gives zero duration and IsSeries false;
                        // runs at 08:00, 08:15 and 08:30 give one series appointment at 08:00
                        // lasting 30 minutes.
                        retVal.Add(new JMAppointment(
                            firstApp.Subject, 
                            firstApp.Start, 
                            lastApp.Start - firstApp.Start,                             
                            (firstApp != lastApp)
                            ));
                    }
                }
            }
            else
            {
                DateTime start = startDate;
                int firstElem = 0;  
                // Steps through slots of the scale; the base slot is one day.
                for (; start < endDate; start += GetTimeScale())
                {
                    // Slot bounds come from the subclass, a whole day in the base; endDate itself
                    // starts no slot.
                    DateTime tStart = GetStart(start);
                    DateTime tEnd = GetEnd(start);

                    int tFirstElem = appList.FindFirst(firstElem, tStart, tEnd);

                    if (tFirstElem != -1)
                    {
                        int tLastElem = appList.FindLast(tStart, tEnd);
                        IJMAppointment tFirstApp = appList[tFirstElem];
                        IJMAppointment tLastApp = appList[tLastElem];
                        // Same merge rule as the day branch: runs at 08:00, 08:05 and 08:10 in one
                        // slot give one series appointment at 08:00 lasting 10 minutes.
                        retVal.Add(new JMAppointment(
                                                    tFirstApp.Subject,                                                     
                                                    tFirstApp.Start,
                                                    tLastApp.Start - tFirstApp.Start,
                                                    (tFirstApp != tLastApp)
                                                    ));
                        firstElem = tFirstElem;

                    }
                }
            }
                 
            return retVal;
        }

        /// <summary>
        /// Orders appointments by ascending Start.
        /// </summary>
        public class DateComparer : IComparer<IJMAppointment>
        {
            #region IComparer<IJMAppointment> Members
            public int Compare(IJMAppointment x, IJMAppointment y)
            {
                return DateTime.Compare(x.Start, y.Start);
            }

            #endregion
        }
    }
}
