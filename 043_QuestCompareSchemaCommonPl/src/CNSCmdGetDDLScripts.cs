/*
 * Asks a pair node to write the DDL of both its sides into the compared documents. The result goes
 * into those documents rather than into an output slot.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Writes the DDL of both sides of a pair into the compared documents.
    /// </summary>
    public class CNSCmdGetDDLScripts : CNSCommand
    {
        public enum Data
        {
            PairNode,
            ComparedDocs
        }

        public CNSCmdGetDDLScripts(ICNSPairNode icnspairnode, ICNSComparedDocs icnsncompareddocs)
            : base(new Object[] { icnspairnode, icnsncompareddocs })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            // The manager is checked though not used, so without one the command fails before
            // touching the pair.
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            ((ICNSPairNode)parameters[(int)Data.PairNode]).ScriptsDDL((ICNSComparedDocs)parameters[(int)Data.ComparedDocs]);
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
