/*
 * Command that writes either the source or the target snapshot to a file through the root manager.
 * The constructor stores the side flag and the file name in the command data array, in the order
 * of the Data enum. On execution the flag chooses SaveSourceSnapshot or SaveTargetSnapshot, and
 * ER_FAIL is returned when the queue has no root manager.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    public class CNSCmdSaveSnapshot : CNSCommand
    {
        public enum Data
        {
            IsSource,
            FileName
        };

        /// <param name="bSource"></param>
        /// <param name="sFileName"></param>
        public CNSCmdSaveSnapshot(Boolean bSource, String sFileName)
            : base(new Object[] { bSource, sFileName })
        {
        }

        /// <param name="icmdqueue"></param>
        /// <returns></returns>
        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();
            if (queue != null)
            {
                Boolean bIsSrc = (Boolean) parameters[(int)Data.IsSource];

                // True selects the source side and false the target; the same stored file name is
                // passed to either call.
                if (bIsSrc)
                {
                    queue.SaveSourceSnapshot((String)parameters[(int)Data.FileName]);
                }
                else
                {
                    queue.SaveTargetSnapshot((String)parameters[(int)Data.FileName]);
                }
                return ExecuteResult.ER_SUCCESS;
            }
            return ExecuteResult.ER_FAIL;
        }
    }
}
