/*
 * Takes the root manager from the command queue, picks the source or target server by the IsSource
 * flag, and stores that server connection's list of objects of the given SQLObject type in the
 * ObjectList slot of the command data.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Lists the objects of one type on the connection of one side.
    /// </summary>
    public class CNSCmdGetObjectsList : CNSCommand
    {
        /// <summary>
        /// Each value indexes the command data array, so this order must match the array built in
        /// the constructor; ObjectList starts as null and receives the result.
        /// </summary>
        public enum Data
        {
            IsSource,
            SQLType,
            ObjectList
        }

        public CNSCmdGetObjectsList(Boolean bSource, SQLObject type)
            : base(new Object[] { bSource, type, null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            // Without a root manager nothing is read, and the ObjectList slot stays null.
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            ICNSNode server = (Boolean)parameters[(int)Data.IsSource] ? queue.SourceServer : queue.TargetServer;
            parameters[(int)Data.ObjectList] = server.Connection.GetList((SQLObject)parameters[(int)Data.SQLType]);
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
