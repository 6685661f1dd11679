/*
 * Command that saves the current project to a file through the root manager. The file name and
 * project options are stored as command data at construction and read back by index when the queue
 * executes the command. A queue with no root manager gives ER_FAIL.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    public class CNSCmdSaveProject : CNSCommandProgress
    {
        public enum Data
        {
            FileName,
            ProjectOptions
        };

        /// <param name="sPath"></param>
        /// <param name="cnsprojoptions"></param>
        public CNSCmdSaveProject(String sPath, CNSProjectOptions cnsprojoptions)
            : base(new Object[] { sPath, cnsprojoptions })
        {
        }

        /// <param name="icmdqueue"></param>
        /// <returns></returns>
        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            // Casting through Object lets the queue be treated as ICNSCommandQueue; a queue that
            // does not implement that interface throws InvalidCastException.
            ICNSRootManager queue = ((ICNSCommandQueue)(Object)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue != null)
            {
                queue.SaveProject((String)parameters[(int)Data.FileName],
                                  (CNSProjectOptions)parameters[(int)Data.ProjectOptions]);
                return ExecuteResult.ER_SUCCESS;
            }
            return ExecuteResult.ER_FAIL;
        }
    } // CNSCmdSaveProject
} // namespace Quest.Compare.Schema.Common.Pl
