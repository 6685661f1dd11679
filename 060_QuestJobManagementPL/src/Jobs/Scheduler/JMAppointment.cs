/*
 * Mutable appointment record passed between the schedulers: subject, start, duration and whether
 * it stands for a merged series of runs.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    class JMAppointment : IJMAppointment
    {
        /// <summary>
        /// Chains to the full constructor with IsSeries false, the form used for single runs.
        /// </summary>
        public JMAppointment(string subject, DateTime date, TimeSpan duration) : this(subject, date, duration, false)
        {
            
        }

        private DateTime m_Date = new DateTime();
        private TimeSpan m_Duration = new TimeSpan();
        private string m_Subject = "";
        private bool m_IsSeries;   

        public JMAppointment(string subject, DateTime date, TimeSpan duration, bool IsSeries)
        {
            m_Subject = subject;
            m_Date = date;
            m_Duration = duration;
            m_IsSeries = IsSeries; 
        }

        /// <summary>
        /// The field initializers leave an empty subject, the default DateTime, a zero duration and
        /// IsSeries false.
        /// </summary>
        public JMAppointment()
        {
        }

        public string Subject
        {
            get { return m_Subject; }
            set { m_Subject = value; }
        }

        public System.DateTime Start
        {
            get { return m_Date; }
            set { m_Date = value; }
        }

        /// <summary>
        /// Writable because callers clip an appointment's duration after creating it.
        /// </summary>
        public TimeSpan Duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public bool IsSeries
        {
            get { return m_IsSeries; }
            set { m_IsSeries = value; }
        }
    }
}
