/*
 * Actions a job step can take when it finishes; Unknown is zero.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep {
    public enum JOBSTEPACTION_TYPE
    {
        Unknown = 0x00,
        QuitWithSuccess = 0x01,
        QuitWithFailure = 0x02,
        GotoNextStep = 0x03,
        GotoStep = 0x04
    }
}
