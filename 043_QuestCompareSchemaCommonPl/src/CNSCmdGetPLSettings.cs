/*
 * Reads the root manager's PlSettings through the command queue and stores them in the single
 * PLSettings slot of the command data; the command fails when the queue has no root manager.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Hands back the compare settings of the root manager.
    /// </summary>
    public class CNSCmdGetPLSettings : CNSCommand
    {
        /// <summary>
        /// PLSettings is index 0 of the one-element array the constructor builds, and it starts as
        /// null.
        /// </summary>
        public enum Data
        {
            PLSettings
        }

        public CNSCmdGetPLSettings()
            : base(new Object[] { null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            parameters[(int)Data.PLSettings] = queue.PlSettings;
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
