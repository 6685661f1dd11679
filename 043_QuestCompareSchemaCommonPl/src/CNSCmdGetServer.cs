/*
 * Returns one side's server node through the command data: the IsSource flag chooses between the
 * root manager's SourceServer and TargetServer, and the chosen node goes into the Server slot.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Hands back the server node of one side.
    /// </summary>
    public class CNSCmdGetServer : CNSCommand
    {
        public enum Data
        {
            IsSource,
            Server
        }

        public CNSCmdGetServer(Boolean bSource)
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
            // A missing server node is reported as ER_FAIL rather than stored, so the Server slot
            // is only ever set to a non-null node.
            if (server == null)
                return ExecuteResult.ER_FAIL;
            parameters[(int)Data.Server] = server;
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
