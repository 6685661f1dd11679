/*
 * Asks the database manager for the objects the checked pairs depend on in the stored direction.
 * The resulting list goes into the ObjectList slot.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Lists the objects the checked pairs depend on in one direction.
    /// </summary>
    public class CNSCmdGetDependentObjectList : CNSCommand
    {
        public enum Data
        {
            Direction,
            ObjectList
        }

        /// <summary>
        /// The null second entry reserves the output slot.
        /// </summary>
        public CNSCmdGetDependentObjectList(Boolean bDirection)
            : base(new Object[] { bDirection, null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            // The returned list is stored as is, and success is reported.
            parameters[(int)Data.ObjectList] = queue.GetDependentObjectsList((Boolean)parameters[(int)Data.Direction]);
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
