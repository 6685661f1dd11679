/*
 * Hands the file name from the command data and the command's progress object to the root
 * manager's LoadProject; the command writes no result into its data.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Loads a comparison project into the root manager.
    /// </summary>
    public class CNSCmdLoadProject : CNSCommandProgress
    {
        public enum Data
        {
            FileName
        }

        public CNSCmdLoadProject(String sFileName)
            : base(new Object[] { sFileName })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            // Success is reported whenever LoadProject returns; an exception from it propagates
            // out of CommandExecution.
            queue.LoadProject((String)parameters[(int)Data.FileName], GetProgress());
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
