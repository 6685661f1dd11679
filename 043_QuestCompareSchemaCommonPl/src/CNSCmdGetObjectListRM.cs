/*
 * Asks the database manager for the list of objects of the stored SQL type and stores it in the
 * ObjectList slot.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Lists the objects of one type through the root manager.
    /// </summary>
    public class CNSCmdGetObjectListRM : CNSCommand
    {
        public enum Data
        {
            SQLType,
            ObjectList
        }

        /// <summary>
        /// The null second entry is the output slot.
        /// </summary>
        public CNSCmdGetObjectListRM(SQLObject sqlType)
            : base(new Object[] { sqlType, null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            // The type is unboxed from its slot, and the list is stored as returned.
            parameters[(int)Data.ObjectList] = queue.GetList((SQLObject)parameters[(int)Data.SQLType]);
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
