/*
 * Command that passes one arbitrary object to the root manager's Universal method and keeps what
 * it returns. On execution it gets the root manager from the queue and fails if there is none.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    public class CNSCmdRMUniversal : CNSCommand
    {
        /// <summary>
        /// These values index the command data array, so the argument must stay at 0 and the result
        /// at 1 to match the constructor.
        /// </summary>
        public enum Data
        {
            ObjParam,
            ObjRetValue
        }

        /// <param name="objParam"></param>
        public CNSCmdRMUniversal(Object objParam):
            base (new Object[]{objParam, null})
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
                // The return value is written into the ObjRetValue slot of the array that
                // GetCommandData returned.
                parameters[(int)Data.ObjRetValue] = queue.Universal(parameters[(int)Data.ObjParam]);
                return ExecuteResult.ER_SUCCESS;
            }
            return ExecuteResult.ER_FAIL;
        }
    }
}
