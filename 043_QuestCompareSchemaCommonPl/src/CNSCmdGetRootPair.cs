/*
 * Asks the queue's root manager for the root pair, passing the command's progress object, and
 * stores the pair in the RootPair slot; the command fails when there is no root manager or the
 * manager returns no root.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Hands back the root of the pair tree, comparing both sides first when needed.
    /// </summary>
    public class CNSCmdGetRootPair : CNSCommandProgress
    {
        public enum Data
        {
            RootPair
        }

        public CNSCmdGetRootPair()
            : base(new Object[] { null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            // GetProgress supplies the progress object this command carries as a
            // CNSCommandProgress.
            ICNSPairNode root = queue.GetRootPair(GetProgress());
            // A null root counts as failure and leaves the RootPair slot null.
            if (root == null)
                return ExecuteResult.ER_FAIL;
            parameters[(int)Data.RootPair] = root;
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
