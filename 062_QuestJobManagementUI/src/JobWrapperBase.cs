/*
 * Exposes an IJob's properties for display. Reads, and writes of Name and Enabled, pass straight
 * through to the job. It adds formatted string versions of the dates, one joined schedule
 * description and an icon, which subclasses change by overriding GetImage.
 */
using System;
using System.Drawing;
using System.Text;
using Quest.JobManagement.UI.Resources;

namespace Quest.JobManagement.UI
{
    public class JobWrapperBase 
    {
        /// <summary>
        /// Assigned only in the constructor, so every property reads the same job.
        /// </summary>
        protected IJob m_Job { get; private set; }

        public JobWrapperBase(IJob ijJob) 
        {
            m_Job = ijJob;
        }

        public virtual string Name 
        {
            get { return m_Job.Name; }
            set { m_Job.Name = value; }
        }
        public string ServerName 
        {
            get { return m_Job.Server.Name; }
        }
        public DateTime DateCreated 
        {
            get { return m_Job.DateCreated; }
        }
        public string DateCreatedValue
        {
            get { return FormatDateTimeValue(m_Job.DateCreated); }
        }
        public DateTime DateLastModified
        {
            get { return m_Job.DateLastModified; }
        }
        public string DateLastModifiedValue
        {
            get { return FormatDateTimeValue(m_Job.DateLastModified); }
        }
        public string Owner
        {
            get { return m_Job.Owner; }
        }
        public bool HasSchedule
        {
            get { return m_Job.HasSchedule; }
        }
        public string Description
        {
            get { return m_Job.Description; }
        }
        public bool Enabled
        {
            get { return m_Job.Enabled; }
            set { m_Job.Enabled = value; }
        }
        public DateTime LastRunDate
        {
            get { return m_Job.LastRunDate; }
        }
        public DateTime NextRunDate
        {
            get { return m_Job.NextRunDate; }
        }
        public string LastRunDateValue
        {
            get { return FormatDateTimeValue(m_Job.LastRunDate); }
        }
        public string NextRunDateValue
        {
            get { return FormatDateTimeValue(m_Job.NextRunDate); }
        }

        /// <summary>
        /// DateTime.MinValue and MaxValue mean no date and give an empty string. Any other date
        /// gives the current culture's short date, a space, and its long time.
        /// </summary>
        private static string FormatDateTimeValue(DateTime date)
        {
            if (date == DateTime.MaxValue || date == DateTime.MinValue)
                return String.Empty;

            return date.ToShortDateString() + " " + date.ToLongTimeString();
        }

        public LastResult LastResult 
        {
            get { return m_Job.LastResult; }
        }
        public bool IsExecution 
        {
            get { return m_Job.IsExecution; }
        }

        public string ScheduleDescription 
        {
            get 
            {
                StringBuilder buff = new StringBuilder();

                // Descriptions are joined with Resource.strAnd between them and none before the
                // first, and a job with no schedules gives an empty string.
                foreach (ISchedule sc in m_Job.Schedules) 
                {
                    if (buff.Length > 0)
                        buff.Append(Resource.strAnd);

                    buff.Append(sc.Description);
                }

                return buff.ToString();
            }
        }

        public IJob Job 
        {
            get { return m_Job; }
        }

        public virtual Image Image 
		{
            get { return GetImage(); }
        }

		protected virtual Image GetImage()
		{			
			// Converts the icon resource to a new bitmap on every Image read.
			Image img = Resource.jobs.ToBitmap();			

			return img;
		}
    }
}
