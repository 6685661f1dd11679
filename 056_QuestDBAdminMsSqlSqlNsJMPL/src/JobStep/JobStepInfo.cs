/*
 * Pairs a job step's numeric ID with its name.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep
{
    public struct JobStepInfo
    {
        public int StepID;
        public string StepName;
    }
}
