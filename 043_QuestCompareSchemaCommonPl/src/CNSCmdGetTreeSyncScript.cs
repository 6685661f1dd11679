/*
 * Passes the Direction flag and the command's progress object to the root manager's ScriptGenerate
 * and keeps the returned script in the TreeSyncScript slot; without a root manager the command
 * fails and the slot stays null.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Generates the synchronisation script of the checked pairs in one direction.
    /// </summary>
    public class CNSCmdGetTreeSyncScript : CNSCommandProgress
    {
        public enum Data
        {
            Direction,
            TreeSyncScript
        }

        public CNSCmdGetTreeSyncScript(Boolean bSyncDirection)
            : base(new Object[] { bSyncDirection, null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            // Whatever ScriptGenerate returns, including null, is stored, and the command reports
            // success.
            parameters[(int)Data.TreeSyncScript] = queue.ScriptGenerate((Boolean)parameters[(int)Data.Direction], GetProgress());
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
