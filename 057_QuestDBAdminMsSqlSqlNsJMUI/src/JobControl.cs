/*
 * Edits a job's properties on top of PLPropertiesControl. The constructor fills a JobPropertiesPL:
 * for a new job it reads the new-job defaults and then takes the caller's name, otherwise it reads
 * the named job over the connection. Apply and GenerateScript then hand that object back with the
 * base's connection and new-job flag.
 */
using System;
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// Job properties over JobPropertiesPL.
    /// </summary>
    public class JobControl : PLPropertiesControl
    {
        public static bool ShowHelp;
        private JobPropertiesPL m_pl = new JobPropertiesPL();

        public JobControl(SqlConnection connection, string jobName, bool withJobsList, bool isNew)
            : base(connection, isNew, SQLServerObjects.Job, Utils.HelpTopics.JobGeneral)
        {
            if (isNew)
            {
                m_pl.ReadNewJobProperties(connection);
                m_pl.Name = jobName;
            }
            else
                m_pl.ReadJobProperties(connection, jobName);
        }

        /// <summary>
        /// Always opens a new job, by way of the constructor above with isNew true.
        /// </summary>
        public JobControl(SqlConnection connection, string newJobName, bool withJobsList, string scheduleName, DateTime scheduleDateTime)
            : this(connection, newJobName, withJobsList, true)
        {
        }

        protected override object PL { get { return m_pl; } }
        protected override string ObjectName { get { return m_pl.Name; } }
        protected override void Apply() { m_pl.SaveChanges(m_connection, m_isNew); }
        public override string GenerateScript(bool SilentMode) { return m_pl.GenerateScript(m_isNew); }
    }
}
