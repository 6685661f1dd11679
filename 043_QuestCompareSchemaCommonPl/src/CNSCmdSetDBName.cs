/*
 * Command that switches the current database of the source or target server connection. The
 * database name and side flag are stored at construction. On execution the flag chooses
 * SourceServer or TargetServer on the root manager, and ChangeDatabase is called on that server's
 * connection.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    public class CNSCmdSetDBName : CNSCommand
    {
        public enum Data
        {
            DBName,
            IsSource
        }

        /// <param name="sDBName"></param>
        /// <param name="bSource"></param>
        public CNSCmdSetDBName(String sDBName, Boolean bSource)
            : base(new Object[] { sDBName, bSource })
        {
        }

        /// <param name="icmdqueue"></param>
        /// <returns></returns>
        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            // Example: new CNSCmdSetDBName("db1", false) makes the command call
            // ChangeDatabase("db1") on the target server's connection.
            if ((Boolean)parameters[(int)Data.IsSource])
            {
                queue.SourceServer.Connection.ChangeDatabase((String)parameters[(int)Data.DBName]);
            }
            else
            {
                queue.TargetServer.Connection.ChangeDatabase((String)parameters[(int)Data.DBName]);
            }
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
