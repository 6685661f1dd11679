/*
 * Passes the direction, the tree sync script and the progress object to the manager's
 * ScriptExecute. Whatever it returns is stored in the Errors slot, where callers read it from the
 * command data after execution.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Runs a synchronisation script on the target of the direction; the errors come back as text.
    /// </summary>
    public class CNSCmdExecuteScript : CNSCommandProgress
    {
        public enum Data
        {
            Direction,
            TreeSyncScript,
            Errors
        }

        /// <summary>
        /// The trailing null reserves the Errors slot. Without it, the write to that index would
        /// fall outside the array.
        /// </summary>
        public CNSCmdExecuteScript(Boolean bSyncDirection, ITreeSyncScript itreesyncscript)
            : base(new Object[] { bSyncDirection, itreesyncscript, null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            // The result is stored even when empty, and success is reported whether or not errors
            // came back.
            parameters[(int)Data.Errors] = queue.ScriptExecute((Boolean)parameters[(int)Data.Direction],
                (ITreeSyncScript)parameters[(int)Data.TreeSyncScript], GetProgress());
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
