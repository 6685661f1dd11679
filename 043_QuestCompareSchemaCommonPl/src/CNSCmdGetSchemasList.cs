/*
 * Picks the source or target server of the queue's root manager by the IsSource flag and stores
 * the schema list of that server's connection in the SchemasList slot of the command data.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Lists the schemas of the server of one side.
    /// </summary>
    public class CNSCmdGetSchemasList : CNSCommand
    {
        /// <summary>
        /// These values index the command data array in the order the constructor fills it: the
        /// flag at 0 and the result at 1, which starts as null.
        /// </summary>
        public enum Data
        {
            IsSource,
            SchemasList
        }

        public CNSCmdGetSchemasList(Boolean bSource)
            : base(new Object[] { bSource, null })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            ICNSNode server = (Boolean)parameters[(int)Data.IsSource] ? queue.SourceServer : queue.TargetServer;
            parameters[(int)Data.SchemasList] = server.Connection.GetSchemasList();
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
