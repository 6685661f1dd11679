/*
 * Outcome codes for a job run; no member uses the value 2.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL
{
    public enum JOBOUTCOME_TYPE
    {
        Failed = 0x00,
        Succeeded = 0x01,
        Cancelled = 0x03,
        InProgress = 0x04,
        Unknown = 0x05
    }
}
