/*
 * Keeps a list of appointments that can find the first or the last one whose Start lies within a
 * given window.
 */
using System;
using System.Collections.Generic;

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    public class AppList : List<IJMAppointment>
    {
        /// <summary>
        /// Set by each FindFirst or FindLast call and read by SeekBetweenDates. Because these
        /// fields are static, all instances share them.
        /// </summary>
        private static DateTime m_startHour;
        private static DateTime m_endHour;

        private static bool SeekBetweenDates(IJMAppointment app)
        {
            if (MiscUtils.IsBetween(m_startHour, m_endHour, app.Start))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Searches from index onward and returns -1 when nothing matches.
        /// </summary>
        public int FindFirst(int index, DateTime startHour, DateTime endHour)
        {
            m_startHour = startHour;
            m_endHour = endHour;
            return FindIndex(index, SeekBetweenDates);
        }

        /// <summary>
        /// Searches the whole list from the end and returns -1 when nothing matches.
        /// </summary>
        public int FindLast(DateTime startHour, DateTime endHour)
        {
            m_startHour = startHour;
            m_endHour = endHour;
            int res = FindLastIndex(SeekBetweenDates);
            return res;
        }
    }
}
