/*
 * Job step subsystem kinds numbered one after another from 0, with Unknown last at 8 rather than
 * at 0.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep
{
    public enum SubSystemType 
    {
        TSQL_Script = 0x00,
        ActiveX_Script = 0x01,
        CmdExec = 0x02,
        ReplicationDistributor = 0x03,
        ReplicationLogReader = 0x04,
        ReplicationMerge = 0x05,
        ReplicationQueueReader = 0x06,
        ReplicationSnapshot = 0x07,
        Unknown = 0x08
    }
}
