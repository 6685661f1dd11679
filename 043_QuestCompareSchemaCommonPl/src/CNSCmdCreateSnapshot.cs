/*
 * Stores a file name and connection options and passes them, with the command's progress object,
 * to the database manager's CreateSnapshot. Success is reported whenever that call returns, and
 * errors propagate as exceptions.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Reads a database and writes it into a snapshot file.
    /// </summary>
    public class CNSCmdCreateSnapshot : CNSCommandProgress
    {
        /// <summary>
        /// FileName and ConnectParams index the constructor's array in this order.
        /// </summary>
        public enum Data
        {
            FileName,
            ConnectParams
        }

        public CNSCmdCreateSnapshot(String sFileName, ConnectionOptions connectionopts)
            : base(new Object[] { sFileName, connectionopts })
        {
        }

        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue == null)
                return ExecuteResult.ER_FAIL;
            // GetProgress lets the snapshot run report its progress through the command.
            queue.CreateSnapshot((String)parameters[(int)Data.FileName],
                (ConnectionOptions)parameters[(int)Data.ConnectParams], GetProgress());
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
