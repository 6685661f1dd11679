/*
 * Has the stored pair node build its synchronisation script with the stored script builder. The
 * resulting script text goes into the Script slot.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Builds the synchronisation script of one pair with the given script builder.
    /// </summary>
    public class CNSCmdGetNodeSyncScript : CNSCommand
    {
        public enum Data
        {
            PairNode,
            ScriptBuilder,
            Script
        }

        /// <summary>
        /// The null third entry is the output slot for the script.
        /// </summary>
        public CNSCmdGetNodeSyncScript(ICNSPairNode icnspairnode, IScriptBuilder iscriptbuilder)
            : base(new Object[] { icnspairnode, iscriptbuilder, null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            // The manager is only checked here, so without one the command fails before any script
            // is built.
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            parameters[(int)Data.Script] = ((ICNSPairNode)parameters[(int)Data.PairNode]).Script((IScriptBuilder)parameters[(int)Data.ScriptBuilder]);
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
