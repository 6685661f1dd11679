/*
 * Expands a schedule into appointments by pairing day-level rules with a FreqSubDayBase that
 * supplies the runs within a day. A date qualifies when IsValidDay places it inside the active
 * range and not already past on the server clock, and CheckFrequency accepts it. Today also needs
 * a run still ahead. GetAppointments handles a single day directly, and handles a range either day
 * by day or as one all-day block.
 */
using System;
using System.Collections.Generic;
using Quest.JobManagement.PL.Jobs.Scheduler.Day;

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    public class BaseSchedulerDer : BaseScheduler
    {
		protected ISchedule m_sch;
		/// <summary>
		/// Supplies the runs within one day, the first and last run times, and the gap between
		/// runs.
		/// </summary>
		protected FreqSubDayBase m_Day;

        public BaseSchedulerDer(ISchedule sch, FreqSubDayBase dayActivity)
        {
            m_sch = sch;
            m_Day = dayActivity;
        }

        /// <summary>
        /// When the start and end fall on the same day, m_Day is asked for that day's runs only if
        /// the day qualifies. Otherwise the work goes to GetAppointmentsForDays.
        /// isUniteAppointments is not used here.
        /// </summary>
        public override AppList GetAppointments(DateTime startDate, DateTime endDate, bool isUniteAppointments, bool showAllDayAppointments)
        {
            AppList alAppointmentList = new AppList();

            if (MiscUtils.IsTheSameDay(startDate, endDate))
            {
                if (IsExistAppointments(startDate))
                {
                    alAppointmentList = m_Day.GetAppointments(startDate, endDate, showAllDayAppointments);
                }
            }
            else
            {
                alAppointmentList = GetAppointmentsForDays(startDate, endDate, showAllDayAppointments);
            }
            return alAppointmentList;
        }
        /// <summary>
        /// Today qualifies only while the server's current time is at or before the day's last run
        /// from m_Day. Other days qualify on IsValidDay and CheckFrequency alone.
        /// </summary>
        public bool IsExistAppointments(DateTime date)
        {
            bool blnRes = false;

            if (IsValidDay(date) && CheckFrequency(date))
            {
                if (IsCurrentDay(date))
                {
                    blnRes = m_sch.Job.Server.ServerDateTime <= m_Day.GetLastRun(date);
                }
                else
                {
                    blnRes = true;
                }
            }

            return blnRes;
        }

        protected bool IsSeries
        {
            get
            {
                return m_Day.IsSeries;
            }
        }

        /// <summary>
        /// With showAllDayAppointments set and a non-zero gap between runs, returns one series
        /// appointment from the first qualifying day's start to the last one's start. Example: days
        /// 3, 4 and 7 qualify, so the block starts on day 3 and lasts 4 days. Otherwise each
        /// qualifying day's runs are collected over a 24-hour window.
        /// </summary>
        protected AppList GetAppointmentsForDays(DateTime startDate, DateTime endDate, bool showAllDayAppointments)
        {
            IList<DateTime> ildtDaysWithAppointment = GetDaysWithAppointments(startDate, endDate);
            AppList alAppointmentList = new AppList();
            if (ildtDaysWithAppointment.Count == 0)
            {
                return alAppointmentList;
            }

            if (showAllDayAppointments && (TimeSpan)m_Day.GetDurationBetweenRun() != TimeSpan.Zero)
            {
                IJMAppointment app = new JMAppointment(
                    m_sch.Job.Name,
                    ildtDaysWithAppointment[0],
                    ildtDaysWithAppointment[ildtDaysWithAppointment.Count - 1] - ildtDaysWithAppointment[0],
                    true);
                alAppointmentList.Add(app);
                return alAppointmentList;
            }

            foreach (DateTime dt in ildtDaysWithAppointment)
            {
                alAppointmentList.AddRange(
                    m_Day.GetAppointments(dt, dt + new TimeSpan(1, 0, 0, 0), showAllDayAppointments));
            }
            return alAppointmentList;
        }

        /// <summary>
        /// Walks from the start day to the end day inclusive, one day at a time. Example: the 1st
        /// at 15:00 to the 3rd at 09:00 tests the 1st, 2nd and 3rd.
        /// </summary>
        protected IList<DateTime> GetDaysWithAppointments(DateTime startDate, DateTime endDate)
        {
            DateTime dtStart = MiscUtils.DayStart(startDate);
            DateTime dtEnd = MiscUtils.DayStart(endDate);
            IList<DateTime> ldt = new List<DateTime>();
            for (; dtStart <= dtEnd; dtStart = dtStart.AddDays(1))
            {
                if (IsExistAppointments(dtStart))
                {
                    ldt.Add(dtStart);
                }
            }
            return ldt;
        }

        /// <summary>
        /// Returns false here, so without an override no day ever qualifies.
        /// </summary>
        protected virtual bool CheckFrequency(DateTime date)
        {
            return false;
        }

        /// <summary>
        /// Compares calendar days with the server's clock, not the local machine's.
        /// </summary>
        protected bool IsCurrentDay(DateTime date)
        {
            bool blnRes = false;
            DateTime dtCurDate = MiscUtils.DayStart(m_sch.Job.Server.ServerDateTime);

            DateTime dt = MiscUtils.DayStart(date);
            {
                blnRes = (dt == dtCurDate);
            }

            return blnRes;
        }

        /// <summary>
        /// The whole day must overlap the active range, and its end must not be earlier than the
        /// server's current time, so fully past days never qualify.
        /// </summary>
        protected virtual bool IsValidDay(DateTime date)
        {
            DateTime strDate = MiscUtils.DayStart(date);
            DateTime endDate = MiscUtils.DayEnd(date);

            //совпал ли период запуска с периодом существования jobschedule
            // и не истек ли срок использованя scheduler
            return MiscUtils.IsExistCrossing(m_sch.ActiveStartDateTime,
                                             m_sch.ActiveEndDateTime, strDate, endDate)
                   && (endDate >= m_sch.Job.Server.ServerDateTime);
        }

        /// <summary>
        /// Spans from the day's first run to its last run. The final argument is true only when
        /// those two times differ.
        /// </summary>
        public IJMAppointment GetSerieAppointments(DateTime date)
        {
            DateTime minDate = m_Day.GetFirstRun(date);
            DateTime maxDate = m_Day.GetLastRun(date);
            return new JMAppointment(m_sch.Job.Name, minDate, maxDate - minDate, minDate != maxDate);
        }
    }
}
