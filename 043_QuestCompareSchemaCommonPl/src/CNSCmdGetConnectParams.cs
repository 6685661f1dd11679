/*
 * Reads the connection parameters of the source or target server, chosen by the IsSource flag,
 * into the ConnectParams slot.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Reads the connection options of one side.
    /// </summary>
    public class CNSCmdGetConnectParams : CNSCommand
    {
        public enum Data
        {
            IsSource,
            ConnectParams
        }

        /// <summary>
        /// The second slot starts null and is filled only on success.
        /// </summary>
        public CNSCmdGetConnectParams(Boolean bSource)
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
            // A missing server on that side fails the command and leaves the ConnectParams slot
            // null.
            if (server == null)
                return ExecuteResult.ER_FAIL;
            // The slot holds the Parameters object read from the connection.
            parameters[(int)Data.ConnectParams] = server.Connection.Parameters;
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
