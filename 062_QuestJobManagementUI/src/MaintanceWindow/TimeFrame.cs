using System;

namespace Quest.JobManagement.UI.MaintanceWindow
{
    /// <summary>
    /// A weekly maintenance window: from a day of the week (Sunday 0 to Saturday 6) and hour, to
    /// a day and hour, both hours included.
    /// </summary>
    [Serializable]
    public class TimeFrame
    {
        [Serializable]
        public struct DayHour
        {
            public int Day;
            public int Hour;

            public DayHour(int day, int hour)
            {
                Day = day;
                Hour = hour;
            }

            public override string ToString()
            {
                return string.Format("{0} {1:00}:00", (DayOfWeek)Day, Hour);
            }
        }

        private DayHour m_start;
        private DayHour m_end;

        public TimeFrame(DayHour start, DayHour end)
        {
            m_start = start;
            m_end = end;
        }

        public DayHour Start
        {
            get { return m_start; }
        }

        public DayHour End
        {
            get { return m_end; }
        }

        public override string ToString()
        {
            return m_start + " - " + m_end;
        }
    }
}
