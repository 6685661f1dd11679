/*
 * Asks the database manager for the root of the pair tree, passing the progress object. The root
 * is stored in the RootPair slot for callers to read after execution.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Compares both sides into the pair tree and hands back its root.
    /// </summary>
    public class CNSCmdFillPairTree : CNSCommandProgress
    {
        public enum Data
        {
            RootPair
        }

        /// <summary>
        /// The single null entry is the output slot that receives the root.
        /// </summary>
        public CNSCmdFillPairTree()
            : base(new Object[] { null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            ICNSPairNode root = queue.GetRootPair(GetProgress());
            // A null root fails the command and leaves the slot null.
            if (root == null)
                return ExecuteResult.ER_FAIL;
            parameters[(int)Data.RootPair] = root;
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
