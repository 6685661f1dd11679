/*
 * Connects the source or target server, chosen by the flag stored in the IsSource slot. The
 * command fails only when the queue has no database manager, and connection errors propagate from
 * Connect.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Opens the connection of one side.
    /// </summary>
    public class CNSCmdConnect : CNSCommand
    {
        /// <summary>
        /// Each Data value indexes the command's object array, so the order must match the array
        /// built in the constructor.
        /// </summary>
        public enum Data
        {
            IsSource
        }

        public CNSCmdConnect(Boolean bSource)
            : base(new Object[] { bSource })
        {
        }

        /// <summary>
        /// The queue must be a CNSCommandQueue; any other queue makes this cast throw.
        /// </summary>
        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            ICNSNode server = (Boolean)parameters[(int)Data.IsSource] ? queue.SourceServer : queue.TargetServer;
            server.Connection.Connect();
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
