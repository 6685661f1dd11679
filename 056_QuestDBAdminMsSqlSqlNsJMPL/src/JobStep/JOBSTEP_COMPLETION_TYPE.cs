/*
 * Step completion codes; Always equals Success plus Failure (3), while All is 6.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep
{
    public enum JOBSTEP_COMPLETION_TYPE
    {
        None = 0x00,
        Success = 0x01,
        Failure = 0x02,
        Always = 0x03,
        All = 0x06,
        Unknown = 0x1000
    }
}
