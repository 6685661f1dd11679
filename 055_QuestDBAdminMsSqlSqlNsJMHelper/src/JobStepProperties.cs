/*
 * Job step dialog object. Both constructors hand the connection to SqlNsObjectADO by reference and
 * set m_control to a JobStepControl, either for a step named in a job or for a step picked by ID.
 */
using Quest.DBAdmin.MsSql.SqlNsJM.UI;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
    public class JobStepProperties : SqlNsObjectADO
    {
        public JobStepProperties(SQLNSConnection conection, string JobName, string StepName, bool IsNewStep, bool WithStepsList)
            : base(ref conection)
        {
            m_control = new JobStepControl(conection.SqlConnection, JobName, StepName, IsNewStep, WithStepsList);
        }

        /// <summary>
        /// Passes false as IsNewStep, so a step chosen by ID is always edited, never created.
        /// </summary>
        public JobStepProperties(SQLNSConnection conection, string JobName, int StepID, bool WithStepsList)
            : base(ref conection)
        {
            m_control = new JobStepControl(conection.SqlConnection, JobName, StepID, false, WithStepsList);
        }


    }
}
