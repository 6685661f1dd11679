/*
 * Asks the source or target server's connection for its list of databases and stores it in the
 * DBList slot. The IsSource flag picks the side.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Lists the databases of the server of one side.
    /// </summary>
    public class CNSCmdGetDBList : CNSCommand
    {
        public enum Data
        {
            IsSource,
            DBList
        }

        /// <summary>
        /// The second slot starts null as the output.
        /// </summary>
        public CNSCmdGetDBList(Boolean bSource)
            : base(new Object[] { bSource, null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            ICNSNode server = (Boolean)parameters[(int)Data.IsSource] ? queue.SourceServer : queue.TargetServer;
            // The returned list is stored as is, and the command reports success.
            parameters[(int)Data.DBList] = server.Connection.GetDBsList();
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
