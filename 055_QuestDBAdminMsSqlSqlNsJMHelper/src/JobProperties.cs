/*
 * Job dialog object built on SqlNsObjectADO. Each constructor passes the connection to the base by
 * reference and then sets the inherited m_control to a JobControl built on that connection's
 * SqlConnection.
 */
using System;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
    public class JobProperties : SqlNsObjectADO
    {
        public JobProperties(SQLNSConnection conection, string JobName, bool WithJobsList, bool IsNewJob)
            : base(ref conection)
        {
            m_control = new JobControl(conection.SqlConnection, JobName, WithJobsList, IsNewJob);
        }

        /// <summary>
        /// Creates a job prefilled with a schedule name and date; WithJobsList is fixed to false.
        /// </summary>
        public JobProperties(SQLNSConnection conection, string NewJobName, string ScheduleName, DateTime ScheduleDateTime)
            : base(ref conection)
        {
            m_control = new JobControl(conection.SqlConnection, NewJobName, false, ScheduleName, ScheduleDateTime);
        }
    }
}
